/*
 * Holds one collection piece's locked or unlocked state and shows it. The state setter rescales
 * and tints the sprite, and the unlock animation spawns a particle object that is destroyed three
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class CollectionObject : MonoBehaviour {

    public enum CollectionState
    {
        LOCKED,
        UNLOCKED
    };

    public CollectionState currentState;

    void Start()
    {
        // Sets only the field, so any scale and tint from an earlier state assignment stay as they
        // were.
        currentState = CollectionState.LOCKED;
    }

	// Update is called once per frame
	void Update () {
	
	}

    public CollectionState state
    {
        set
        {
            currentState = value;

            // Locked pieces sit at scale 1 with a dark, partly transparent tint; unlocked ones
            // grow to 1.5.
            if(currentState == CollectionState.LOCKED)
            {
                Vector2 oldScaleSize = gameObject.transform.localScale;
                gameObject.transform.localScale = new Vector2(1,1);
                gameObject.GetComponent<SpriteRenderer>().color = new Color(0.1f,0.1f,0.1f,0.6f);
            }
            else
            {
                Vector2 oldScaleSize = gameObject.transform.localScale;
                gameObject.transform.localScale = new Vector2(1.5f,1.5f);
                gameObject.GetComponent<SpriteRenderer>().color = new Color(255,255,255,1);
            }
        }
        get
        {
            return currentState;
        }
    }

    public void startNewCollectionUnlockedAnimation()
    {
        // Loads the particle prefab from Resources on each call and places it at this piece, under
        // the same parent.
        GameObject particleObj = (GameObject) Instantiate(Resources.Load("CaveScene/Collection/ParticleCollection"));
        particleObj.transform.parent = transform.parent.transform;
        particleObj.transform.position = transform.position; 
        
        StartCoroutine(destroyParticle(particleObj));
    }

    IEnumerator destroyParticle(GameObject particle)
    {
        yield return new WaitForSeconds(3.0f);
        Destroy(particle);
    }
}
