// Stand-in for MMHOOK's generated On.* hooks: for each hooked game method an orig_/hook_
// delegate pair and an event. The game stand-in's method runs its subscribers around its own body:
// each subscriber's orig calls the next one, the last one the body. Written for this project;
// not MMHOOK's code.
using System;
using System.Collections.Generic;

namespace On
{
    // The subscribers of one hooked method. Subscribing and unsubscribing work at any time; a call
    // runs the subscribers present when it starts.
    public sealed class HookList<THook> where THook : Delegate
    {
        private readonly List<THook> hooks = new List<THook>();

        public void Add(THook hook)
        {
            lock (hooks)
            {
                hooks.Add(hook);
            }
        }

        public void Remove(THook hook)
        {
            lock (hooks)
            {
                int index = hooks.LastIndexOf(hook);
                if (index >= 0)
                {
                    hooks.RemoveAt(index);
                }
            }
        }

        // Wraps the game's own body in every subscriber; the last one subscribed runs first.
        public TOrig Chain<TOrig>(TOrig body, Func<THook, TOrig, TOrig> wrap)
        {
            THook[] snapshot;
            lock (hooks)
            {
                snapshot = hooks.ToArray();
            }
            TOrig next = body;
            foreach (THook hook in snapshot)
            {
                next = wrap(hook, next);
            }
            return next;
        }
    }
}

namespace On.RoR2
{
    public static class CharacterBody
    {
        public delegate void orig_OnInventoryChanged(global::RoR2.CharacterBody self);
        public delegate void hook_OnInventoryChanged(orig_OnInventoryChanged orig, global::RoR2.CharacterBody self);
        private static readonly HookList<hook_OnInventoryChanged> OnInventoryChangedHooks = new HookList<hook_OnInventoryChanged>();

        public static event hook_OnInventoryChanged OnInventoryChanged
        {
            add { OnInventoryChangedHooks.Add(value); }
            remove { OnInventoryChangedHooks.Remove(value); }
        }

        internal static orig_OnInventoryChanged Chain_OnInventoryChanged(orig_OnInventoryChanged body) => OnInventoryChangedHooks.Chain(body, (hook, next) => (self) => hook(next, self));

        public delegate void orig_OnOutOfCombatAndDangerServer(global::RoR2.CharacterBody self);
        public delegate void hook_OnOutOfCombatAndDangerServer(orig_OnOutOfCombatAndDangerServer orig, global::RoR2.CharacterBody self);
        private static readonly HookList<hook_OnOutOfCombatAndDangerServer> OnOutOfCombatAndDangerServerHooks = new HookList<hook_OnOutOfCombatAndDangerServer>();

        public static event hook_OnOutOfCombatAndDangerServer OnOutOfCombatAndDangerServer
        {
            add { OnOutOfCombatAndDangerServerHooks.Add(value); }
            remove { OnOutOfCombatAndDangerServerHooks.Remove(value); }
        }

        internal static orig_OnOutOfCombatAndDangerServer Chain_OnOutOfCombatAndDangerServer(orig_OnOutOfCombatAndDangerServer body) => OnOutOfCombatAndDangerServerHooks.Chain(body, (hook, next) => (self) => hook(next, self));
    }
}

namespace On.RoR2
{
    public static class CharacterMaster
    {
        public delegate void orig_OnInventoryChanged(global::RoR2.CharacterMaster self);
        public delegate void hook_OnInventoryChanged(orig_OnInventoryChanged orig, global::RoR2.CharacterMaster self);
        private static readonly HookList<hook_OnInventoryChanged> OnInventoryChangedHooks = new HookList<hook_OnInventoryChanged>();

        public static event hook_OnInventoryChanged OnInventoryChanged
        {
            add { OnInventoryChangedHooks.Add(value); }
            remove { OnInventoryChangedHooks.Remove(value); }
        }

        internal static orig_OnInventoryChanged Chain_OnInventoryChanged(orig_OnInventoryChanged body) => OnInventoryChangedHooks.Chain(body, (hook, next) => (self) => hook(next, self));

        public delegate void orig_OnBodyDeath(global::RoR2.CharacterMaster self, global::RoR2.CharacterBody body);
        public delegate void hook_OnBodyDeath(orig_OnBodyDeath orig, global::RoR2.CharacterMaster self, global::RoR2.CharacterBody body);
        private static readonly HookList<hook_OnBodyDeath> OnBodyDeathHooks = new HookList<hook_OnBodyDeath>();

        public static event hook_OnBodyDeath OnBodyDeath
        {
            add { OnBodyDeathHooks.Add(value); }
            remove { OnBodyDeathHooks.Remove(value); }
        }

        internal static orig_OnBodyDeath Chain_OnBodyDeath(orig_OnBodyDeath body) => OnBodyDeathHooks.Chain(body, (hook, next) => (self, body) => hook(next, self, body));
    }
}

namespace On.RoR2
{
    public static class GlobalEventManager
    {
        public delegate void orig_OnHitEnemy(global::RoR2.GlobalEventManager self, global::RoR2.DamageInfo damageInfo, global::UnityEngine.GameObject victim);
        public delegate void hook_OnHitEnemy(orig_OnHitEnemy orig, global::RoR2.GlobalEventManager self, global::RoR2.DamageInfo damageInfo, global::UnityEngine.GameObject victim);
        private static readonly HookList<hook_OnHitEnemy> OnHitEnemyHooks = new HookList<hook_OnHitEnemy>();

        public static event hook_OnHitEnemy OnHitEnemy
        {
            add { OnHitEnemyHooks.Add(value); }
            remove { OnHitEnemyHooks.Remove(value); }
        }

        internal static orig_OnHitEnemy Chain_OnHitEnemy(orig_OnHitEnemy body) => OnHitEnemyHooks.Chain(body, (hook, next) => (self, damageInfo, victim) => hook(next, self, damageInfo, victim));
    }
}

namespace On.RoR2
{
    public static class HealthComponent
    {
        public delegate void orig_TakeDamage(global::RoR2.HealthComponent self, global::RoR2.DamageInfo damageInfo);
        public delegate void hook_TakeDamage(orig_TakeDamage orig, global::RoR2.HealthComponent self, global::RoR2.DamageInfo damageInfo);
        private static readonly HookList<hook_TakeDamage> TakeDamageHooks = new HookList<hook_TakeDamage>();

        public static event hook_TakeDamage TakeDamage
        {
            add { TakeDamageHooks.Add(value); }
            remove { TakeDamageHooks.Remove(value); }
        }

        internal static orig_TakeDamage Chain_TakeDamage(orig_TakeDamage body) => TakeDamageHooks.Chain(body, (hook, next) => (self, damageInfo) => hook(next, self, damageInfo));
    }
}

namespace On.RoR2
{
    public static class BarrelInteraction
    {
        public delegate void orig_OnInteractionBegin(global::RoR2.BarrelInteraction self, global::RoR2.Interactor activator);
        public delegate void hook_OnInteractionBegin(orig_OnInteractionBegin orig, global::RoR2.BarrelInteraction self, global::RoR2.Interactor activator);
        private static readonly HookList<hook_OnInteractionBegin> OnInteractionBeginHooks = new HookList<hook_OnInteractionBegin>();

        public static event hook_OnInteractionBegin OnInteractionBegin
        {
            add { OnInteractionBeginHooks.Add(value); }
            remove { OnInteractionBeginHooks.Remove(value); }
        }

        internal static orig_OnInteractionBegin Chain_OnInteractionBegin(orig_OnInteractionBegin body) => OnInteractionBeginHooks.Chain(body, (hook, next) => (self, activator) => hook(next, self, activator));
    }
}

namespace On.RoR2
{
    public static class BlastAttack
    {
        public delegate global::RoR2.BlastAttack.Result orig_Fire(global::RoR2.BlastAttack self);
        public delegate global::RoR2.BlastAttack.Result hook_Fire(orig_Fire orig, global::RoR2.BlastAttack self);
        private static readonly HookList<hook_Fire> FireHooks = new HookList<hook_Fire>();

        public static event hook_Fire Fire
        {
            add { FireHooks.Add(value); }
            remove { FireHooks.Remove(value); }
        }

        internal static orig_Fire Chain_Fire(orig_Fire body) => FireHooks.Chain(body, (hook, next) => (self) => hook(next, self));
    }
}

namespace On.RoR2
{
    public static class InfiniteTowerSafeWardController
    {
        public delegate void orig_RandomizeLocation(global::RoR2.InfiniteTowerSafeWardController self, global::RoR2.Xoroshiro128Plus rng);
        public delegate void hook_RandomizeLocation(orig_RandomizeLocation orig, global::RoR2.InfiniteTowerSafeWardController self, global::RoR2.Xoroshiro128Plus rng);
        private static readonly HookList<hook_RandomizeLocation> RandomizeLocationHooks = new HookList<hook_RandomizeLocation>();

        public static event hook_RandomizeLocation RandomizeLocation
        {
            add { RandomizeLocationHooks.Add(value); }
            remove { RandomizeLocationHooks.Remove(value); }
        }

        internal static orig_RandomizeLocation Chain_RandomizeLocation(orig_RandomizeLocation body) => RandomizeLocationHooks.Chain(body, (hook, next) => (self, rng) => hook(next, self, rng));
    }
}

namespace On.RoR2
{
    public static class ItemCatalog
    {
        public delegate void orig_Init();
        public delegate void hook_Init(orig_Init orig);
        private static readonly HookList<hook_Init> InitHooks = new HookList<hook_Init>();

        public static event hook_Init Init
        {
            add { InitHooks.Add(value); }
            remove { InitHooks.Remove(value); }
        }

        internal static orig_Init Chain_Init(orig_Init body) => InitHooks.Chain(body, (hook, next) => () => hook(next));
    }
}

namespace On.RoR2.UI
{
    public static class ItemIcon
    {
        public delegate void orig_SetItemIndex(global::RoR2.UI.ItemIcon self, global::RoR2.ItemIndex newItemIndex, int newItemCount);
        public delegate void hook_SetItemIndex(orig_SetItemIndex orig, global::RoR2.UI.ItemIcon self, global::RoR2.ItemIndex newItemIndex, int newItemCount);
        private static readonly HookList<hook_SetItemIndex> SetItemIndexHooks = new HookList<hook_SetItemIndex>();

        public static event hook_SetItemIndex SetItemIndex
        {
            add { SetItemIndexHooks.Add(value); }
            remove { SetItemIndexHooks.Remove(value); }
        }

        internal static orig_SetItemIndex Chain_SetItemIndex(orig_SetItemIndex body) => SetItemIndexHooks.Chain(body, (hook, next) => (self, newItemIndex, newItemCount) => hook(next, self, newItemIndex, newItemCount));
    }
}

namespace On.RoR2.UI
{
    public static class TooltipController
    {
        public delegate void orig_SetTooltipProvider(global::RoR2.UI.TooltipController self, global::RoR2.UI.TooltipProvider provider);
        public delegate void hook_SetTooltipProvider(orig_SetTooltipProvider orig, global::RoR2.UI.TooltipController self, global::RoR2.UI.TooltipProvider provider);
        private static readonly HookList<hook_SetTooltipProvider> SetTooltipProviderHooks = new HookList<hook_SetTooltipProvider>();

        public static event hook_SetTooltipProvider SetTooltipProvider
        {
            add { SetTooltipProviderHooks.Add(value); }
            remove { SetTooltipProviderHooks.Remove(value); }
        }

        internal static orig_SetTooltipProvider Chain_SetTooltipProvider(orig_SetTooltipProvider body) => SetTooltipProviderHooks.Chain(body, (hook, next) => (self, provider) => hook(next, self, provider));
    }
}

namespace On.RoR2.UI
{
    public static class HUD
    {
        public delegate void orig_Awake(global::RoR2.UI.HUD self);
        public delegate void hook_Awake(orig_Awake orig, global::RoR2.UI.HUD self);
        private static readonly HookList<hook_Awake> AwakeHooks = new HookList<hook_Awake>();

        public static event hook_Awake Awake
        {
            add { AwakeHooks.Add(value); }
            remove { AwakeHooks.Remove(value); }
        }

        internal static orig_Awake Chain_Awake(orig_Awake body) => AwakeHooks.Chain(body, (hook, next) => (self) => hook(next, self));

        public delegate void orig_Update(global::RoR2.UI.HUD self);
        public delegate void hook_Update(orig_Update orig, global::RoR2.UI.HUD self);
        private static readonly HookList<hook_Update> UpdateHooks = new HookList<hook_Update>();

        public static event hook_Update Update
        {
            add { UpdateHooks.Add(value); }
            remove { UpdateHooks.Remove(value); }
        }

        internal static orig_Update Chain_Update(orig_Update body) => UpdateHooks.Chain(body, (hook, next) => (self) => hook(next, self));
    }
}

namespace On.RoR2.UI
{
    public static class ItemInventoryDisplay
    {
        public delegate void orig_UpdateDisplay(global::RoR2.UI.ItemInventoryDisplay self);
        public delegate void hook_UpdateDisplay(orig_UpdateDisplay orig, global::RoR2.UI.ItemInventoryDisplay self);
        private static readonly HookList<hook_UpdateDisplay> UpdateDisplayHooks = new HookList<hook_UpdateDisplay>();

        public static event hook_UpdateDisplay UpdateDisplay
        {
            add { UpdateDisplayHooks.Add(value); }
            remove { UpdateDisplayHooks.Remove(value); }
        }

        internal static orig_UpdateDisplay Chain_UpdateDisplay(orig_UpdateDisplay body) => UpdateDisplayHooks.Chain(body, (hook, next) => (self) => hook(next, self));
    }
}
