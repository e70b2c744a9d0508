/*
 * Named unsigned IDs that the Beholder skill states pass to AkSoundEngine.PostEvent as Wwise event
 * IDs, always together with the character body's game object.
 */
namespace Synergies
{
    class SFX
    {
        /// <summary>
        /// Every field is static readonly, so callers read them through the type name and never
        /// need this constructor.
        /// </summary>
        public SFX() { }
        public static readonly uint ActivateSynergy = 811836337u;

        public static readonly uint DeactivateSynergy = 2265656490u;

        public static readonly uint IdleSynergy = 3305182122u;

        public static readonly uint M1Cast = 112453347u;

        public static readonly uint Passive = 265076303u;

        public static readonly uint M2Hit = 746879064u;

        public static readonly uint M2Mis = 813150966u;

        public static readonly uint SpecialHit = 2041814732u;

        public static readonly uint SpecialHitResearched = 2073148672u;

        public static readonly uint UtilStun = 2085584508u;

        public static readonly uint SpecialActv = 2455044727u;

        public static readonly uint M1Hit = 2669637513u;

        public static readonly uint SpecialCast = 2720815652u;

        public static readonly uint SpecialDeactv = 2872480394u;

        public static readonly uint M2Cast = 3038375368u;

        public static readonly uint M2Split = 3152732679u;

        public static readonly uint UtilCast = 3232876409u;

        public static readonly uint Winddown = 3820905818u;

        public static readonly uint UtilMis = 3849550933u;

        public static readonly uint UtilHit = 3917205827u;

        /// <summary>
        /// BeholderSpecial keeps the playing ID returned for this event so it can stop the loop
        /// when the beam ends.
        /// </summary>
        public static readonly uint SpecialLoop = 4277433531u;

        public static readonly uint WCast = 1717345682u;

        public static readonly uint WHit = 2316770870u;

        public static readonly uint WActv = 2419231829u;

        public static readonly uint WExpl = 3585465692u;
    }
}
