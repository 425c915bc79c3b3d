using UnityEngine;

/*
 * Общий класс для всех игр
 * Реализует функционал мини игр в бою.
 */
public class Game : MonoBehaviour {

	public virtual void CancelGame(){

	}
}
