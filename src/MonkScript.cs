/*
 * A monk that reacts to the player once. When the player enters its trigger, it turns to face the
 * player, turns the player toward itself, plays its action and disables its collider. DoFx then
 * replaces the model with an effect and returns the object to the pool.
 */
using UnityEngine;
using System.Collections;

public class MonkScript : MonoBehaviour
{
    public Animator anim;
    public GameObject fx;
    Collider col;
    Renderer render;

    void Start()
    {
        if (anim == null)
            anim = this.GetComponentInChildren<Animator>();
        col = GetComponent<Collider>();
        render = GetComponentInChildren<Renderer>();
    }

    private void OnEnable()
    {
        // Resets the facing that LookAt changed, so a reused pooled monk starts at yaw 180.
        this.transform.rotation = Quaternion.Euler(0, 180, 0);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Vector3 pos = other.transform.position;
            // Matching the heights keeps the monk turning only around the vertical axis.
            pos.y = this.transform.position.y;
            this.transform.LookAt(pos);
            other.transform.LookAt(this.transform.position);
            anim.SetTrigger("ACTION 1");
            col.enabled = false;
            StartCoroutine(DoFx());
        }
    }

    IEnumerator DoFx()
    {
        yield return new WaitForSeconds(0.25f);
        render.enabled = false;
        fx.SetActive(true);

        yield return new WaitForSeconds(1.0f);
        GroundDestroyer.Remove(this.gameObject);
        Pool.DestroyPoolObject(this.gameObject);

        render.enabled = true;
        col.enabled = true;
        // Turns the renderer and collider back on and hides the effect, so the pooled object is
        // ready for its next use.
        fx.SetActive(false);
    }
}
