/*
 * Reveals a hatched dinosaur by enabling the sprite renderer and animator on every child, so each
 * child needs both components.
 */
using UnityEngine;

public class HatchedDinoController : MonoBehaviour
{
    public void unhide()
    {
        for (int i = 0, max = transform.childCount; i < max; i++)
        {
            transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
            transform.GetChild(i).GetComponent<Animator>().enabled = true;
        }
    }
}
