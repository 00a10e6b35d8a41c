/*
 * Wears an obstacle down by the relative speed of each 2D collision, swapping its sprite as health
 * falls and breaking it with a glass effect at zero.
 */
using UnityEngine;

public class MaterialObstacle : MonoBehaviour {

    public enum Material {
        Wood, Glass, Stone
    }

    public Material material;

    public float maxHealth;
    public float health;

    public Sprite img3, img2, img1;

    SpriteRenderer spriteRenderer;

	// Use this for initialization
	void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
        health = maxHealth;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter2D(Collision2D coll) {
        health = health - coll.relativeVelocity.magnitude;
        CheckHealth();
    }

    void CheckHealth() {
        // With maxHealth 20, a hit at speed 6 leaves 14 (ratio 0.7), so img3 shows; at a ratio of
        // 0.75 or above the sprite is unchanged.
        if (health/maxHealth <= 0) {
            SpecialEffects.Instance.GlassBreak(transform.position);
            Destroy(gameObject);
        } else if (health/maxHealth < 0.25f) {
            spriteRenderer.sprite = img1;
        } else if (health/maxHealth < 0.5f) {
            spriteRenderer.sprite = img2;
        } else if (health/maxHealth < 0.75f) {
            spriteRenderer.sprite = img3;
        }
    }
}
