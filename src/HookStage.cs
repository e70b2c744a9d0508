/*
 * Adds one synergy shrine to the bazaar when a stage starts. It acts only on the server and only
 * while the run has the synergy expansion enabled, and it leaves every other stage alone.
 */
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace Synergies
{
    partial class Hook
    {
        private static void Stage_onStageStartGlobal(Stage stage)
        {
            // The bazaar gets one shrine on the server. Its name carries "bazaar", which keeps
            // SynergyInteractableBehaviour silent there.
            if (!NetworkServer.active || !RoR2.Run.instance.IsExpansionEnabled(Prefabs.synergyExpansion))
            {
                return;
            }
            if (stage.sceneDef && stage.sceneDef.baseSceneName == "bazaar")
            {
                // Random placement draws from RoR2Application.rng and uses the spawn card that
                // CreateInteractable builds.
                var request = new DirectorSpawnRequest(Prefabs.synergyInteractableCard, new DirectorPlacementRule
                {
                    placementMode = DirectorPlacementRule.PlacementMode.Random
                }, RoR2Application.rng);

                request.onSpawnedServer += (spawnResult) =>
                {
                    if (spawnResult.spawnedInstance)
                    {
                        spawnResult.spawnedInstance.name += " bazaar";
                    }
                };
                DirectorCore.instance.TrySpawnObject(request);
            }
        }
    }
}
