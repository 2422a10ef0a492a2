/*
 * Scrolls the outer shell's texture vertically by speed units per second and keeps the glow
 * renderer's transform turned toward the main camera. Start tints both materials.
 */
using UnityEngine;

public class DragonOrb : MonoBehaviour
{
    public Transform cam;
    public Renderer outer;
    public Renderer glow;
    public float offset;
    public float speed;
    void Start()
    {
        glow.material.SetColor("_TintColor", new Color(1, 0, 1, 1));
        outer.material.SetColor("_TintColor", new Color(1, 0.5f, 1, 1));
        cam = Camera.main.transform;
    }
    void Update()
    {
        offset += speed * Time.deltaTime;
        outer.material.SetTextureOffset("_MainTex", new Vector2(0, offset));
        glow.transform.LookAt(cam);
    }
}
