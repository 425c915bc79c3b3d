/*
 * Enumerates stages, with none at zero so first through fifth map to 1–5.
 */
using System.Xml.Serialization;
using UnityEngine;


public enum stagesEnum {none, first, second, third, fourth, fifth};
