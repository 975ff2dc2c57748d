using UnityEngine;

/// <summary>
/// Base pickup component. It registers itself with Game so level resets destroy it.
/// </summary>
public class IPickUp : MonoBehaviour
{
    private void Start()
    {
        SmartSingleton<Game>.Instance.AllPickups.Add(this);
    }

    public virtual void PickUp(GameObject player)
    {

    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("Collision");
        // Only objects tagged Player collect it. Each such collision plays this object's
        // AudioSource once and then runs the virtual PickUp.
        if (collision.gameObject.CompareTag("Player"))
        {
            GetComponent<AudioSource>().loop = false;
            GetComponent<AudioSource>().Play();
            PickUp(collision.gameObject);
        }
    }
}
