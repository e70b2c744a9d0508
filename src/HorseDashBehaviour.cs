/*
 * Gives the body this client controls a dash on a configured key. Update latches the key press.
 * FixedUpdate turns the press into a short burst of root motion once the cooldown has passed, then
 * clears the latch every step. stopwatch measures time since the last dash ended, and inBlink with
 * duration tracks the dash in progress.
 */
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace Synergies
{
    internal class HorseDashBehaviour : CharacterBody.ItemBehavior
    {
		private float dashCoeff = 0f;
		/// <summary>
		/// Time into the current dash; every dash, the first too, starts from 0.
		/// </summary>
		private float duration = 0f;
		private Vector3 blinkVector = Vector3.zero;
		private bool inBlink;
		private float stopwatch = 0f;
		/// <summary>
		/// Key-down holds for one rendered frame, which may run no fixed update, so Update keeps it
		/// for the next FixedUpdate.
		/// </summary>
		private bool dashKeyDown;

		private void Update()
		{
			if (Input.GetKeyDown(Synergies.horseDashKey.Value))
			{
				dashKeyDown = true;
			}
		}

		private void FixedUpdate()
		{

			if (body && body.characterMotor)
			{
				// Only the copy with authority moves the body, and nothing advances while it
				// stands still, so the cooldown pauses as well.
				if(Util.HasEffectiveAuthority(body.networkIdentity) && !body.GetNotMoving())
				{
					// The direction is read again every step, so steering during a dash bends its
					// path.
					blinkVector = GetBlinkVector();
					stopwatch += Time.fixedDeltaTime;

					if (stopwatch >= Synergies.horseDashCD.Value && dashKeyDown)
					{
						body.AddTimedBuff(Prefabs.horseDashCD, Synergies.horseDashCD.Value);
						inBlink = true;
					}

					if (inBlink)
					{
						duration += Time.fixedDeltaTime;
						// With a fixed step of 0.02 s, duration reads about 0.02 to 0.14 over
						// seven steps, and 0.16 ends the dash. With move speed 7 and a coefficient
						// of 10, each step adds 1.4 units, close to 10 in all.
						if (duration <= 0.15f)
						{
							if (body && body.characterDirection)
							{
								EffectManager.SpawnEffect(Resources.Load<GameObject>("Prefabs/Effects/BoostJumpEffect"), new EffectData
								{
									origin = body.footPosition,
									rotation = Util.QuaternionSafeLookRotation(body.characterMotor.velocity)
								}, transmit: true);
								// Velocity is zeroed so that during the dash the body moves only
								// by the added root motion.
								body.characterMotor.velocity = Vector3.zero;
								body.characterMotor.rootMotion += blinkVector * (body.moveSpeed * Synergies.horseDashCoeff.Value * Time.fixedDeltaTime);
							}
						}
						else
						{
							inBlink = false;
							duration = 0f;
							// Resetting the stopwatch here makes the cooldown count from the end
							// of the dash, not its start.
							stopwatch = 0f;
						}
					}
				}
			}
			dashKeyDown = false;
		}
		protected virtual Vector3 GetBlinkVector()
		{
			// With no move input, the dash goes the way the character faces.
			return ((body.inputBank.moveVector == Vector3.zero) ? body.characterDirection.forward : body.inputBank.moveVector).normalized;
		}
	}
}
