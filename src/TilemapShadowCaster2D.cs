/*
 * Generates shadow casters for the assigned composite collider on Awake; Reset, run by the editor
 * when the component is added, fills in the collider.
 */
using UnityEngine;

public class TilemapShadowCaster2D : MonoBehaviour
{
    [SerializeField]
    protected bool m_SelfShadows = true;
    [SerializeField]
    protected CompositeCollider2D m_TilemapCollider;

    public void Reset()
    {
        m_TilemapCollider = GetComponent<CompositeCollider2D>();
    }

    public void Awake()
    {
        ShadowCaster2DGenerator.GenerateTilemapShadowCasters(m_TilemapCollider, m_SelfShadows);
    }
}
