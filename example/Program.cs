/*
 * Runs one synergy-shrine round from the command line and reports the outcome on the console. The
 * order of setup matters: the plugin component comes before ItemCatalog.Init, and the run, stage
 * and teleporter exist before the player's body spawns. Items are given before the boss falls. An
 * unlisted survivor, an unknown item or a missing shrine ends Main with exit code 1, and a
 * finished round returns 0.
 */
using System;
using System.Linq;
using RoR2;
using UnityEngine;

namespace Synergies.Example
{
    // The host's part, on the stand-in: load the plugin as BepInEx's chainloader does, start the
    // catalogs, a run and the player, defeat the teleporter's boss group, open the synergy shrine
    // and show what the player got.
    // Usage: dotnet run --project example -- [--survivor Beholder|Mithrix] <item>[:<count>] ...
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Adding the plugin component runs its Awake at once, which binds the config and calls
            // SynergyItems.AddItems. ItemCatalog.Init comes after it, so FindItemIndex can find
            // the synergy items by name.
            new GameObject("BepInEx_Manager").AddComponent<Synergies>();
            ItemCatalog.Init();

            new GameObject("Run").AddComponent<Run>();
            SceneDef scene = ScriptableObject.CreateInstance<SceneDef>();
            scene.baseSceneName = "golemplains";
            new GameObject("Stage").AddComponent<Stage>().sceneDef = scene;
            new GameObject("Teleporter").AddComponent<TeleporterInteraction>();

            string bodyName = "CommandoBody";
            int first = 0;
            if (args.Length >= 2 && args[0] == "--survivor")
            {
                // Short names map to the bodies the plugin clones: "Beholder" becomes
                // SYBeholderBody and "Mithrix" becomes SynergiesKingBody. Any other value is used
                // as a body name unchanged, e.g. "--survivor HuntressBody".
                bodyName = args[1] == "Beholder" ? "SYBeholderBody" : args[1] == "Mithrix" ? "SynergiesKingBody" : args[1];
                SurvivorDef survivor = SurvivorCatalog.FindSurvivorDefFromBody(BodyCatalog.FindBodyPrefab(bodyName));
                // A body with no survivor def, or one whose def is hidden, stops the program here,
                // before any player or item exists.
                if (!survivor || survivor.hidden)
                {
                    Console.Error.WriteLine(args[1] + " is not a listed survivor (see the plugin's config).");
                    return 1;
                }
                first = 2;
            }

            GameObject playerObject = new GameObject("PlayerMaster", typeof(Inventory), typeof(PlayerCharacterMasterController));
            CharacterMaster player = playerObject.AddComponent<CharacterMaster>();
            player.bodyPrefab = BodyCatalog.FindBodyPrefab(bodyName) ?? LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterBodies/" + bodyName);
            player.teamIndex = TeamIndex.Player;
            player.SpawnBody(Vector3.zero, Quaternion.identity);
            LocalUserManager.AddUser(player);

            foreach (string arg in args.Skip(first))
            {
                // Each argument is name[:count], so "Hoof:3" gives three Hoof and "Hoof" gives
                // one. A count that is not an integer makes int.Parse throw.
                string[] parts = arg.Split(':');
                ItemIndex item = ItemCatalog.FindItemIndex(parts[0]);
                if (item == ItemIndex.None)
                {
                    Console.Error.WriteLine("Unknown item: " + parts[0]);
                    return 1;
                }
                player.inventory.GiveItem(item, parts.Length > 1 ? int.Parse(parts[1]) : 1);
            }

            // The teleporter's boss: one monster that falls to a single blow.
            GameObject bossGroupObject = new GameObject("TeleporterBossGroup");
            BossGroup bossGroup = bossGroupObject.AddComponent<BossGroup>();
            CharacterMaster boss = UnityEngine.Object.Instantiate(LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterMasters/CommandoMonsterMaster")).GetComponent<CharacterMaster>();
            boss.SpawnBody(new Vector3(0f, 0f, 30f), Quaternion.identity);
            bossGroup.members.Add(boss);
            CharacterBody bossBody = boss.GetBody();
            // Ten times the boss's full combined health makes the blow far exceed its health.
            // Naming the player's body as attacker credits the kill to the player.
            bossBody.healthComponent.TakeDamage(new DamageInfo { attacker = player.bodyInstanceObject, damage = bossBody.healthComponent.fullCombinedHealth * 10f, position = bossBody.corePosition });
            Engine.Step(0.1f);

            // The shrine is picked out by the display token that CreateInteractable sets, since
            // other barrels share the BarrelInteraction type.
            BarrelInteraction shrine = UnityEngine.Object.FindObjectsOfType<BarrelInteraction>().FirstOrDefault(b => b.displayNameToken == "SYNERGY_INTERACTABLE_NAME");
            if (!shrine)
            {
                Console.Error.WriteLine("No synergy shrine spawned.");
                return 1;
            }
            Console.WriteLine(Language.GetString(shrine.displayNameToken) + " spawned at " + shrine.transform.position + ".");
            shrine.OnInteractionBegin(player.GetBody().GetComponent<Interactor>());
            Engine.Step(3f);

            Console.WriteLine("Chat:");
            foreach (string line in Chat.log)
            {
                Console.WriteLine("  " + line);
            }
            Console.WriteLine("Synergy items:");
            foreach (ItemIndex index in player.inventory.itemAcquisitionOrder)
            {
                ItemDef def = ItemCatalog.GetItemDef(index);
                // Only internal names starting with "ITEM_SY_" are printed, in acquisition order,
                // so the items passed as arguments are left out.
                if (def.name.StartsWith("ITEM_SY_"))
                {
                    Console.WriteLine("  " + Language.GetString(def.nameToken));
                    foreach (string line in Language.GetString(def.descriptionToken).Split(Environment.NewLine))
                    {
                        Console.WriteLine("    " + line);
                    }
                }
            }
            return 0;
        }
    }
}
