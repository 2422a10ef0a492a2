/*
 * Tracks the boss's health over two phases. After each hit it flashes the emissive texture and
 * plays a hurt sound. It also feeds the shared health meter.
 */
using UnityEngine;

public class OotHealth : MonoBehaviour
{
	bool flash;
	public Texture whiteTex, blackTex;
	public float hurtTimer, flashTimer;
	public Material OotM;
	public bool phase2;
	public float health, maxHealth;
	public OotholusMove movement;
	public ootCutscenes cutscenes;
	public BossHealthMeter meter;

	// Use this for initialization
	void Start ()
	{
		health = maxHealth;
		OotM.SetTexture("_Illum", blackTex);
		flash = false;
	}

	/// <summary>
	/// Damage that would reach zero clamps health to zero. For example, health 5 hit for 8 becomes
	/// 0. Each hit restarts the one-second flash.
	/// </summary>
	void Hit(float dam)
	{
		if(health - dam <= 0.0f)
		{ health = 0.0f; }
		if(health > 0.0f)
		{ health -= dam; }

		hurtTimer = 1.0f;
	}

	void Update ()
	{
		if(phase2 && health <= 0.0f)
		{
			cutscenes.ending = true;
			movement.enabled = false;
		}
		if(hurtTimer > 0.0f)
		{ 
			hurtTimer -= Time.deltaTime;
			flashTimer += Time.deltaTime;

			// The flash interval is 0.01 divided by hurtTimer: 0.01 s just after a hit and 0.1 s
			// at 0.1 remaining, so flashing slows as it ends. Pitch drops from 3 toward 1.
			if(flashTimer >= 0.01f / hurtTimer)
			{
				if(flash)
				{ OotM.SetTexture("_Illum", blackTex); flash = false; }
				else
				{ OotM.SetTexture("_Illum", whiteTex); flash = true; 
					GetComponent<AudioSource>().Play();
					GetComponent<AudioSource>().pitch = hurtTimer * 2.0f + 1.0f; }

				flashTimer = 0.0f;
			}

			if(hurtTimer <= 0.0f)
			{ OotM.SetTexture("_Illum", blackTex);
			  flash = false; }
		}

		// Phase one fills the upper half of the meter and phase two the lower half. For example,
		// half health in phase one shows 0.75.
		if(phase2)
		{ meter.health = health / maxHealth / 2.0f; }
		else
		{ meter.health = health / maxHealth / 2.0f + 0.5f; }

		if(health < 0.0f)
		{ health = 0.0f; }
		else if(health == 0.0f && phase2)
		{ hurtTimer = 0.8f; }
	}
}
