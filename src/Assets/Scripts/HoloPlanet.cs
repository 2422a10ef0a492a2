/*
 * Every frame, copies glowColor into the _TintColor of both the glow and planet-glow materials.
 */
using UnityEngine;

public class HoloPlanet : MonoBehaviour
{

	public Renderer glow;
	public Color glowColor;
	public Renderer PlanetGlow;
	void Start ()
	{
	
	}
	void Update ()
	{
		glow.material.SetColor ("_TintColor", glowColor);
		PlanetGlow.material.SetColor ("_TintColor", glowColor);
	}
}
