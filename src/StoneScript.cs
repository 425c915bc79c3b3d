/*
 * A pooled rolling stone. Each time it is enabled it picks a random sprite variant. After 0.2 s it
 * makes its body dynamic and re-checks every 0.1 s until it is less than 14 units ahead of the
 * main camera, then rolls left while Rotate eases its spin toward rotationSpeed. Explode spawns a
 * particle burst in the colour paired with the chosen variant and recycles the stone.
 */
using UnityEngine;
using System.Collections;
using Object = UnityEngine.Object;

[ExecuteInEditMode]
public class StoneScript : MonoBehaviour
{
    public Sprite[] Sprites = new Sprite[3];
    public Color[] SpritesColors = new Color[3];
    public float rotationSpeed = 480;
	public GameObject StoneExplosion;
    private int stoneVersion;

    private bool isPlaySound = false;

    private Rigidbody2D rigBody;
    void Awake()
    {
        this.rigBody = this.rigidbody2D;
    }

    void OnEnable()
    {
        // stoneVersion indexes both Sprites and SpritesColors, so SpritesColors needs at least as
        // many entries as Sprites.
        this.stoneVersion = UnityEngine.Random.Range(0, this.Sprites.Length);
        GetComponent<SpriteRenderer>().sprite = this.Sprites[this.stoneVersion];
        StartCoroutine(CheckIfStart());
    }

    IEnumerator CheckIfStart()
    {
        yield return new WaitForSeconds(0.2f);
        rigidbody2D.isKinematic = false;
        
        if (transform.position.x - Camera.main.transform.position.x < 14.0f)
        {
            rigidbody2D.angularVelocity = rotationSpeed;
            rigidbody2D.velocity = Vector2.right * -1.5f;
            StartCoroutine(Rotate());
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(CheckIfStart());
        }

    }

    IEnumerator Rotate()
    {
        while (true)
        {
            yield return 0;
            // Changes the spin by at most 60 per frame; e.g. from 300 it reads 360, 420, 480, then
            // stays at 480. The loop has no exit of its own.
            rigidbody2D.angularVelocity = Mathf.MoveTowards(rigidbody2D.angularVelocity, rotationSpeed, 60);
        }
    }

    public void Explode()
    {
        this.isPlaySound = false;
        GameManagerScript.Instance.PlayStoneSound(false);

        // The body stays kinematic while pooled; CheckIfStart makes it dynamic again on the next
        // enable.
        rigidbody2D.isKinematic = true;
	
		
		ParticleSystem explosion = StoneExplosion.Spawn(transform.position).GetComponent<ParticleSystem>();
        explosion.startColor = this.SpritesColors[this.stoneVersion];
		explosion.Play();
	
	
		
		gameObject.Recycle();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (this.rigBody.velocity.y > 3.0f) {
           
                GameManagerScript.Instance.PlayStoneImpactSound();
            
        }
    }

}
