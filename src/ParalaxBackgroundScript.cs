/*
 * Moves a background tile against the camera's horizontal motion, scaled by speed, and jumps it
 * back by one tile width when it drifts too far, so a repeated tile looks endless. When
 * randomColor is set, it also blends the color of every child sprite toward a randomly picked
 * palette entry in small timed steps. Start caches the camera, start position and child renderers.
 * Update does the scrolling each frame.
 */
using UnityEngine;
using System.Collections;

public class ParalaxBackgroundScript : MonoBehaviour {

    public float speed = 2.0f;
    private float tileWidth = DinoRunner.Constants.backgroundTileWidth;
    private Vector3 startPosition;
    private float lastCameraX;

    public bool randomColor;
    public Color[] colors = new Color[] {new Color(1.0f, 0.7490196f, 0.9843137f),
        new Color(1.0f, 0.8352941f, 0.4705882f),
        new Color(0.6313726f, 0.6313726f, 0.827451f),
        Color.white,
        new Color(0.6313726f, 0.6313726f, 0.827451f),
        new Color(0.7843137f, 0.7843137f, 0.7843137f)

    };

    SpriteRenderer[] spriteRenderers;
    Color last;
    Color current;
    Color next;
    float step;
    Transform cameraTransform;

    private void Start() {
        cameraTransform = Camera.main.transform;
        startPosition = transform.localPosition;
        lastCameraX = cameraTransform.position.x;

        if (randomColor) {
            spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
            last = colors[0];
            next = colors[Random.Range(0, colors.Length)];
            StartCoroutine(ColorChange());
        }
    }

    /// <summary>
    /// Each run waits 0.1 s, then raises step by 0.005, so one blend takes about 200 runs, roughly
    /// 20 s. Color.Lerp clamps step to 1, so current eventually equals next exactly and a new
    /// target is drawn. The method restarts itself with a fresh coroutine rather than looping.
    /// </summary>
    IEnumerator ColorChange() {
        yield return new WaitForSeconds(0.1f);
        step += 0.005f;
        current = Color.Lerp(last, next, step);
        foreach (var item in spriteRenderers) {
            item.color = current;
        }
        if (current == next) {
            last = next;
            next = colors[Random.Range(0, colors.Length)];
            step = 0;
        }
        StartCoroutine(ColorChange());
    }

    void Update() {
        // Last x minus current x: if the camera moves +1 with speed 2, the tile moves by -2.
        float cameraDeltaX = lastCameraX - cameraTransform.position.x;
        cameraDeltaX *= speed;

        transform.position += Vector3.right * cameraDeltaX;
        lastCameraX = cameraTransform.position.x;

        // Local x wraps between the two limits, -tileWidth and 0: crossing one limit sets it a
        // tile width away from the start x.
        if (transform.localPosition.x <= -tileWidth) {
            transform.localPosition = new Vector3(startPosition.x, transform.localPosition.y, transform.localPosition.z);
        } else if (transform.localPosition.x > 0) {
            transform.localPosition = new Vector3(startPosition.x - tileWidth, transform.localPosition.y, transform.localPosition.z);
        }
    }
}
