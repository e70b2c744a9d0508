using EntityStates;

namespace Synergies
{
    /// <summary>
    /// The beholder's main state: the game's ordinary character main state.
    /// </summary>
    class BeholderMain : GenericCharacterMain
    {
    }
}
