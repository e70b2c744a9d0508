/*
 * Drives the sound and animation of a synergy interactable. Awake starts an idle sound and keeps
 * its playing ID. Each FixedUpdate reads the BarrelInteraction's opened flag; when an Animator is
 * present it plays the activation animation and sound once per opening and stops the idle sound.
 * The idle sound also stops once the teleporter is charged, on objects named with "bazaar", and in
 * OnDisable.
 */
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace Synergies
{
    internal class SynergyInteractableBehaviour : MonoBehaviour
    {
        private BarrelInteraction interaction;

        private Animator animator;

        private bool opened = false;
        private bool play = false;
        private bool playActivated = false;
        private uint ID;
        /// <summary>
        /// Needs a child named 'Point Light' with a Light, since Transform.Find returns null
        /// otherwise and the chained call throws.
        /// </summary>
        private void PlayInteractionEffect()
        {
            base.gameObject.transform.Find("Point Light").gameObject.GetComponent<Light>().intensity = 55f;
            EffectData effectData = new EffectData
            {
                origin = base.gameObject.transform.position,
                rotation = Quaternion.identity
            };
            EffectManager.SpawnEffect(LegacyResourcesAPI.Load<GameObject>("prefabs/effects/activategoldbeacon"), effectData, true);
        }
        void Awake()
        {
            if (base.gameObject.activeSelf)
            {
                ID = AkSoundEngine.PostEvent(SFX.IdleSynergy, base.gameObject);
            }
        }
        void FixedUpdate()
        {
            // These are looked up every tick rather than in Awake, so components added later are
            // still found.
            this.interaction = base.GetComponent<BarrelInteraction>();
            this.animator = base.GetComponent<Animator>();
            if (this.interaction != null) //Checks if has been activated/has been opened
            {
                this.opened = this.interaction.Networkopened;
            }
            if (this.opened == false)
            {
                // Clearing the flag whenever the object is closed lets the activation play again
                // on a later opening.
                this.playActivated = false;
            }   
            if (this.opened == true) //Plays the activation animation and sound once when opened
            {
                if (this.animator != null && this.playActivated == false) 
                {
                    AkSoundEngine.StopPlayingID(ID);
                    animator.Play("Armature_onActivate", 0);
                    AkSoundEngine.PostEvent(SFX.ActivateSynergy, base.gameObject);
                    this.playActivated = true;
                }
            }
            if (TeleporterInteraction.instance != null)
            {
                if(TeleporterInteraction.instance.isCharged)
                {
                    AkSoundEngine.StopPlayingID(ID);
                }
            }
            // string.Contains is case-sensitive here, so only a lowercase 'bazaar' in the name
            // matches.
            if (this.gameObject.name.Contains("bazaar"))
            {
                AkSoundEngine.StopPlayingID(ID);
            }
        }
        void OnDisable()
        {
            AkSoundEngine.StopPlayingID(ID);
        }
    }
}
