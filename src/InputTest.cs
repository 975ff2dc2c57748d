/*
 * Moves the object each frame by the last movement input. On each performed action it tweens the
 * sprite and mesh renderer colors to a random color over 0.3 s through DOTween.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using DG.Tweening;

public class InputTest : MonoBehaviour
{
    Vector2 speed;

    // Update is called once per frame
    void Update()
    {
        transform.position += new Vector3(speed.x, speed.y) * Time.deltaTime;
    }
    public void OnMovement(InputAction.CallbackContext context)
    {
        // The vector is kept until the next callback, so movement continues while the input stays
        // held.
        speed = context.ReadValue<Vector2>();
    }
    public void OnAction(InputAction.CallbackContext context)
    {
        // Input System callbacks also fire for the started and canceled phases. Filtering to
        // performed gives one color change per press.
        if (!context.performed) return;
        var color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
        SpriteRenderer spRend;
        if (TryGetComponent(out spRend))
        {
            spRend.DOColor(color, 0.3f);
        }
        MeshRenderer msRend;
        if (TryGetComponent(out msRend))
        {
            // Reading material gives this renderer its own material instance, so other objects
            // sharing the asset keep their color.
            msRend.material.DOColor(color, 0.3f);
        }
    }
}
