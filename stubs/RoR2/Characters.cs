// Stand-in for Risk of Rain 2's characters: bodies with their stats, buffs and item behaviours,
// health with barrier and shield, stuns, masters with their inventories, teams. It does the plain
// arithmetic the game does; written for this project from what its callers need, not the game's code.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using R2API;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public enum TeamIndex
    {
        None = -1,
        Neutral,
        Player,
        Monster,
        Count
    }

    public struct TeamMask
    {
        public int a;

        public bool HasTeam(TeamIndex teamIndex) => teamIndex >= 0 && (a & (1 << (int)teamIndex)) != 0;

        public void AddTeam(TeamIndex teamIndex)
        {
            if (teamIndex >= 0)
            {
                a |= 1 << (int)teamIndex;
            }
        }

        public static TeamMask GetEnemyTeams(TeamIndex teamIndex)
        {
            var mask = new TeamMask();
            for (TeamIndex t = 0; t < TeamIndex.Count; t++)
            {
                if (t != teamIndex && t != TeamIndex.Neutral)
                {
                    mask.AddTeam(t);
                }
            }
            return mask;
        }
    }

    public class TeamComponent : MonoBehaviour
    {
        private static readonly List<TeamComponent>[] members = Enumerable.Range(0, (int)TeamIndex.Count).Select(i => new List<TeamComponent>()).ToArray();

        [SerializeField]
        private TeamIndex _teamIndex = TeamIndex.None;
        public bool hideAllyCardDisplay;
        public CharacterBody body { get; private set; }

        public TeamIndex teamIndex
        {
            get => _teamIndex;
            set
            {
                if (isActiveAndEnabled)
                {
                    Leave();
                    _teamIndex = value;
                    Join();
                }
                else
                {
                    _teamIndex = value;
                }
            }
        }

        private void Awake()
        {
            body = GetComponent<CharacterBody>();
        }

        private void OnEnable()
        {
            Join();
        }

        private void OnDisable()
        {
            Leave();
        }

        private void Join()
        {
            if (_teamIndex >= 0 && !members[(int)_teamIndex].Contains(this))
            {
                members[(int)_teamIndex].Add(this);
            }
        }

        private void Leave()
        {
            if (_teamIndex >= 0)
            {
                members[(int)_teamIndex].Remove(this);
            }
        }

        public static ReadOnlyCollection<TeamComponent> GetTeamMembers(TeamIndex teamIndex)
        {
            return teamIndex >= 0 && teamIndex < TeamIndex.Count ? members[(int)teamIndex].AsReadOnly() : new List<TeamComponent>().AsReadOnly();
        }

        public static TeamIndex GetObjectTeam(GameObject gameObject)
        {
            TeamComponent team = gameObject ? gameObject.GetComponent<TeamComponent>() : null;
            return team ? team.teamIndex : TeamIndex.None;
        }
    }

    public class Inventory : MonoBehaviour
    {
        public int[] itemStacks = new int[0];
        public readonly List<ItemIndex> itemAcquisitionOrder = new List<ItemIndex>();
        [SerializeField]
        private EquipmentIndex _currentEquipmentIndex = EquipmentIndex.None;
        public float equipmentCooldown;

        public event Action onInventoryChanged;

        public EquipmentIndex currentEquipmentIndex => _currentEquipmentIndex;

        private void EnsureSize(int index)
        {
            int size = Math.Max(index + 1, ItemCatalog.itemCount);
            if (itemStacks.Length < size)
            {
                Array.Resize(ref itemStacks, size);
            }
        }

        public void GiveItem(ItemIndex itemIndex, int count = 1)
        {
            if (itemIndex == ItemIndex.None || count <= 0)
            {
                return;
            }
            EnsureSize((int)itemIndex);
            if (itemStacks[(int)itemIndex] == 0)
            {
                itemAcquisitionOrder.Add(itemIndex);
            }
            itemStacks[(int)itemIndex] += count;
            onInventoryChanged?.Invoke();
        }

        public void GiveItem(ItemDef itemDef, int count = 1)
        {
            GiveItem(itemDef ? itemDef.itemIndex : ItemIndex.None, count);
        }

        public void RemoveItem(ItemIndex itemIndex, int count = 1)
        {
            if (itemIndex == ItemIndex.None || count <= 0 || GetItemCount(itemIndex) == 0)
            {
                return;
            }
            itemStacks[(int)itemIndex] = Math.Max(0, itemStacks[(int)itemIndex] - count);
            if (itemStacks[(int)itemIndex] == 0)
            {
                itemAcquisitionOrder.Remove(itemIndex);
            }
            onInventoryChanged?.Invoke();
        }

        public int GetItemCount(ItemIndex itemIndex)
        {
            int i = (int)itemIndex;
            return i >= 0 && i < itemStacks.Length ? itemStacks[i] : 0;
        }

        public int GetItemCount(ItemDef itemDef)
        {
            return itemDef ? GetItemCount(itemDef.itemIndex) : 0;
        }

        public void SetEquipmentIndex(EquipmentIndex newEquipmentIndex)
        {
            _currentEquipmentIndex = newEquipmentIndex;
            equipmentCooldown = 0f;
            onInventoryChanged?.Invoke();
        }

        public void DeductActiveEquipmentCooldown(float seconds)
        {
            equipmentCooldown = Math.Max(0f, equipmentCooldown - seconds);
        }

        private void FixedUpdate()
        {
            equipmentCooldown = Math.Max(0f, equipmentCooldown - Time.fixedDeltaTime);
        }
    }

    public class PlayerCharacterMasterController : MonoBehaviour
    {
    }

    public class Deployable : MonoBehaviour
    {
        public CharacterMaster ownerMaster;
    }

    public enum DeployableSlot
    {
        Count
    }

    public class CharacterMaster : MonoBehaviour
    {
        public GameObject bodyPrefab;
        public TeamIndex teamIndex = TeamIndex.Player;
        public float luck;
        public uint money;
        public Vector3 deathFootPosition;
        public bool killedByUnsafeArea;
        public int gummyClonesSetUp;

        private readonly List<KeyValuePair<Deployable, DeployableSlot>> deployables = new List<KeyValuePair<Deployable, DeployableSlot>>();

        public Inventory inventory { get; private set; }
        public GameObject bodyInstanceObject { get; private set; }
        public PlayerCharacterMasterController playerCharacterMasterController => GetComponent<PlayerCharacterMasterController>();

        private void Awake()
        {
            inventory = GetComponent<Inventory>();
            if (inventory)
            {
                inventory.onInventoryChanged += OnInventoryChanged;
            }
        }

        private void OnDestroy()
        {
            if (inventory)
            {
                inventory.onInventoryChanged -= OnInventoryChanged;
            }
        }

        public void OnInventoryChanged()
        {
            On.RoR2.CharacterMaster.Chain_OnInventoryChanged(self => self.OnInventoryChangedBody())(this);
        }

        private void OnInventoryChangedBody()
        {
            luck = inventory.GetItemCount(RoR2Content.Items.Clover) - inventory.GetItemCount(RoR2Content.Items.LunarBadLuck);
            SetUpGummyClone();
        }

        // The game readies a gummy clone's timed decay here; each call is counted.
        public void SetUpGummyClone()
        {
            gummyClonesSetUp++;
        }

        public CharacterBody GetBody()
        {
            return bodyInstanceObject ? bodyInstanceObject.GetComponent<CharacterBody>() : null;
        }

        public CharacterBody SpawnBody(Vector3 footPosition, Quaternion rotation)
        {
            GameObject bodyObject = UnityEngine.Object.Instantiate(bodyPrefab, footPosition, rotation);
            bodyInstanceObject = bodyObject;
            CharacterBody body = bodyObject.GetComponent<CharacterBody>();
            body.master = this;
            if (body.teamComponent)
            {
                body.teamComponent.teamIndex = teamIndex;
            }
            body.OnInventoryChanged();
            return body;
        }

        public CharacterBody Respawn(Vector3 footPosition, Quaternion rotation)
        {
            if (bodyInstanceObject)
            {
                UnityEngine.Object.Destroy(bodyInstanceObject);
            }
            return SpawnBody(footPosition, rotation);
        }

        public void TransformBody(string bodyName)
        {
            GameObject prefab = BodyCatalog.FindBodyPrefab(bodyName);
            if (!prefab)
            {
                return;
            }
            bodyPrefab = prefab;
            CharacterBody body = GetBody();
            Vector3 position = body ? body.footPosition : deathFootPosition;
            Quaternion rotation = body ? body.transform.rotation : Quaternion.identity;
            Respawn(position, rotation);
        }

        public void OnBodyDeath(CharacterBody body)
        {
            On.RoR2.CharacterMaster.Chain_OnBodyDeath((self, b) => self.OnBodyDeathBody(b))(this, body);
        }

        private void OnBodyDeathBody(CharacterBody body)
        {
            if (body)
            {
                deathFootPosition = body.footPosition;
            }
            // An AI master (a monster's or a minion's) goes with its body; a player's stays.
            if (!playerCharacterMasterController)
            {
                UnityEngine.Object.Destroy(gameObject);
            }
        }

        public void GiveMoney(uint amount)
        {
            money += amount;
        }

        public void AddDeployable(Deployable deployable, DeployableSlot slot)
        {
            // No slot limit is applied in this stub, so deployables of one slot pile up without
            // bound; the game removes the oldest deployable in the slot once the count goes past
            // that slot's limit.
            deployable.ownerMaster = this;
            deployables.Add(new KeyValuePair<Deployable, DeployableSlot>(deployable, slot));
        }

        public int GetDeployableCount(DeployableSlot slot)
        {
            deployables.RemoveAll(d => !d.Key);
            return deployables.Count(d => d.Value == slot);
        }

        public void PlayExtraLifeSFX()
        {
            GameObject body = bodyInstanceObject;
            Util.PlaySound("Play_item_proc_extraLife", body ? body : gameObject);
        }
    }

    public class CharacterBody : MonoBehaviour
    {
        [Flags]
        public enum BodyFlags
        {
            ImmuneToExecutes = 16
        }

        public class ItemBehavior : MonoBehaviour
        {
            public CharacterBody body;

            protected virtual void Awake()
            {
                body = GetComponent<CharacterBody>();
            }
        }

        private class TimedBuff
        {
            public BuffIndex buffIndex;
            public float timer;
        }

        public string baseNameToken;
        public string subtitleNameToken;
        public BodyFlags bodyFlags;
        public bool rootMotionInMainState;
        public float mainRootSpeed;
        public float baseMaxHealth = 100f;
        public float levelMaxHealth = 30f;
        public float baseRegen = 1f;
        public float levelRegen = 0.2f;
        public float baseMaxShield;
        public float levelMaxShield;
        public float baseMoveSpeed = 7f;
        public float levelMoveSpeed;
        public float baseAcceleration = 80f;
        public float baseJumpPower = 15f;
        public float levelJumpPower;
        public float baseDamage = 12f;
        public float levelDamage = 2.4f;
        public float baseAttackSpeed = 1f;
        public float levelAttackSpeed;
        public float baseCrit = 1f;
        public float levelCrit;
        public float baseArmor;
        public float levelArmor;
        public int baseJumpCount = 1;
        public float sprintingSpeedMultiplier = 1.45f;
        public bool wasLucky;
        public GameObject _defaultCrosshairPrefab;
        public bool hideCrosshair;
        public Transform aimOriginTransform;
        public HullClassification hullClassification;
        public Texture portraitIcon;
        public bool isChampion;
        public GameObject currentVehicle;
        public uint skinIndex;
        public GameObject preferredPodPrefab;
        public Color bodyColor = Color.white;
        public bool isElite;

        public float level = 1f;
        public float maxHealth;
        public float maxShield;
        public float moveSpeed;
        public float jumpPower;
        public float damage;
        public float attackSpeed;
        public float crit;
        public float armor;
        public float outOfCombatStopwatch;
        public float outOfDangerStopwatch;
        public float aimTimer;

        private bool _isSprinting;
        private bool outOfCombatAndDangerNotified;
        private float notMovingStopwatch;
        private Vector3 previousPosition;
        private readonly List<TimedBuff> timedBuffs = new List<TimedBuff>();
        private int[] buffs = new int[0];
        private CharacterMaster _master;

        public CharacterMaster master
        {
            get => _master;
            set
            {
                if (_master && _master.inventory)
                {
                    _master.inventory.onInventoryChanged -= OnInventoryChanged;
                }
                _master = value;
                if (_master && _master.inventory)
                {
                    _master.inventory.onInventoryChanged += OnInventoryChanged;
                }
            }
        }

        public Inventory inventory => _master ? _master.inventory : null;
        public HealthComponent healthComponent { get; private set; }
        public SkillLocator skillLocator { get; private set; }
        public TeamComponent teamComponent { get; private set; }
        public ModelLocator modelLocator { get; private set; }
        public CharacterMotor characterMotor { get; private set; }
        public CharacterDirection characterDirection { get; private set; }
        public InputBankTest inputBank { get; private set; }
        public EquipmentSlot equipmentSlot { get; private set; }
        public NetworkIdentity networkIdentity { get; private set; }

        /// <summary>
        /// This is fixed at true in this stub; in the game it is true only where this instance has
        /// authority over the body, which is the server or the client that owns it.
        /// </summary>
        public bool hasEffectiveAuthority => true;
        public bool isPlayerControlled => _master && _master.playerCharacterMasterController;
        public bool outOfCombat => outOfCombatStopwatch >= 5f;
        public bool outOfDanger => outOfDangerStopwatch >= 7f;
        /// <summary>
        /// Both positions are the transform's position in this stub; the game takes the core
        /// position from the body's core transform and puts the foot position at the bottom of the
        /// character motor's capsule.
        /// </summary>
        public Vector3 corePosition => transform.position;
        public Vector3 footPosition => transform.position;
        public Vector3 aimOrigin => aimOriginTransform ? aimOriginTransform.position : transform.position;

        public bool isSprinting
        {
            get => _isSprinting;
            set
            {
                if (_isSprinting != value)
                {
                    _isSprinting = value;
                    RecalculateStats();
                }
            }
        }

        private void Awake()
        {
            healthComponent = GetComponent<HealthComponent>();
            skillLocator = GetComponent<SkillLocator>();
            teamComponent = GetComponent<TeamComponent>();
            modelLocator = GetComponent<ModelLocator>();
            characterMotor = GetComponent<CharacterMotor>();
            characterDirection = GetComponent<CharacterDirection>();
            inputBank = GetComponent<InputBankTest>();
            equipmentSlot = GetComponent<EquipmentSlot>();
            networkIdentity = GetComponent<NetworkIdentity>();
            previousPosition = transform.position;
            RecalculateStats();
            if (healthComponent)
            {
                healthComponent.health = maxHealth;
                healthComponent.shield = maxShield;
            }
        }

        private void OnDestroy()
        {
            master = null;
        }

        public string GetDisplayName()
        {
            return Language.GetString(baseNameToken);
        }

        public void OnInventoryChanged()
        {
            On.RoR2.CharacterBody.Chain_OnInventoryChanged(self => self.RecalculateStats())(this);
        }

        public void RecalculateStats()
        {
            Inventory inv = inventory;
            float levelBonus = level - 1f;
            RecalculateStatsAPI.StatHookEventArgs args = RecalculateStatsAPI.Collect(this);
            float boostHp = inv ? inv.GetItemCount(RoR2Content.Items.BoostHp) * 0.1f : 0f;
            float boostDamage = inv ? inv.GetItemCount(RoR2Content.Items.BoostDamage) * 0.1f : 0f;
            float previousMaxHealth = maxHealth;
            maxHealth = (baseMaxHealth + levelMaxHealth * levelBonus) * (1f + boostHp + args.healthMultAdd);
            maxShield = baseMaxShield + levelMaxShield * levelBonus + args.baseShieldAdd;
            moveSpeed = (baseMoveSpeed + levelMoveSpeed * levelBonus) * (1f + args.moveSpeedMultAdd) * (_isSprinting ? sprintingSpeedMultiplier : 1f);
            jumpPower = baseJumpPower + levelJumpPower * levelBonus;
            damage = (baseDamage + levelDamage * levelBonus) * (1f + boostDamage + args.damageMultAdd);
            attackSpeed = baseAttackSpeed + levelAttackSpeed * levelBonus;
            crit = baseCrit + levelCrit * levelBonus;
            armor = baseArmor + levelArmor * levelBonus + args.armorAdd;
            if (skillLocator)
            {
                foreach (GenericSkill skill in skillLocator.allSkills)
                {
                    skill.cooldownScale = Math.Max(0f, 1f + args.cooldownMultAdd);
                }
            }
            if (healthComponent && previousMaxHealth > 0f && maxHealth > previousMaxHealth)
            {
                healthComponent.health += maxHealth - previousMaxHealth;
            }
        }

        private void FixedUpdate()
        {
            float dt = Time.fixedDeltaTime;
            outOfCombatStopwatch += dt;
            outOfDangerStopwatch += dt;
            aimTimer = Math.Max(0f, aimTimer - dt);
            if (outOfCombat && outOfDanger)
            {
                if (!outOfCombatAndDangerNotified)
                {
                    outOfCombatAndDangerNotified = true;
                    OnOutOfCombatAndDangerServer();
                }
            }
            else
            {
                outOfCombatAndDangerNotified = false;
            }

            bool wasStill = GetNotMoving();
            if ((transform.position - previousPosition).sqrMagnitude > 0.0001f)
            {
                notMovingStopwatch = 0f;
            }
            else
            {
                notMovingStopwatch += dt;
            }
            previousPosition = transform.position;

            bool buffsChanged = false;
            for (int i = timedBuffs.Count - 1; i >= 0; i--)
            {
                timedBuffs[i].timer -= dt;
                if (timedBuffs[i].timer <= 0f)
                {
                    BuffIndex expired = timedBuffs[i].buffIndex;
                    timedBuffs.RemoveAt(i);
                    RemoveBuff(expired, false);
                    buffsChanged = true;
                }
            }
            if (buffsChanged || wasStill != GetNotMoving())
            {
                RecalculateStats();
            }
        }

        public void OnOutOfCombatAndDangerServer()
        {
            On.RoR2.CharacterBody.Chain_OnOutOfCombatAndDangerServer(self => { })(this);
        }

        // A hit taken or dealt puts the body back in combat; taking one puts it in danger.
        public void OnTakeDamage()
        {
            outOfCombatStopwatch = 0f;
            outOfDangerStopwatch = 0f;
        }

        public void OnDealDamage()
        {
            outOfCombatStopwatch = 0f;
        }

        public bool GetNotMoving()
        {
            return notMovingStopwatch >= 1f;
        }

        public void SetAimTimer(float duration)
        {
            aimTimer = duration;
        }

        public bool RollCrit()
        {
            return Util.CheckRoll(crit, _master);
        }

        private void EnsureBuffs(int index)
        {
            if (buffs.Length <= index)
            {
                Array.Resize(ref buffs, Math.Max(index + 1, BuffCatalog.buffCount));
            }
        }

        public int GetBuffCount(BuffIndex buffIndex)
        {
            int i = (int)buffIndex;
            return i >= 0 && i < buffs.Length ? buffs[i] : 0;
        }

        public int GetBuffCount(BuffDef buffDef) => buffDef ? GetBuffCount(buffDef.buffIndex) : 0;

        public bool HasBuff(BuffIndex buffIndex) => GetBuffCount(buffIndex) > 0;

        public bool HasBuff(BuffDef buffDef) => buffDef && HasBuff(buffDef.buffIndex);

        public void AddBuff(BuffIndex buffIndex)
        {
            // This stub has no server check; the game's AddBuff only takes effect on the server
            // and logs a warning when it is called elsewhere.
            BuffDef def = BuffCatalog.GetBuffDef(buffIndex);
            if (!def)
            {
                return;
            }
            EnsureBuffs((int)buffIndex);
            if (def.canStack || buffs[(int)buffIndex] == 0)
            {
                buffs[(int)buffIndex]++;
                RecalculateStats();
            }
        }

        public void AddBuff(BuffDef buffDef)
        {
            if (buffDef)
            {
                AddBuff(buffDef.buffIndex);
            }
        }

        private void RemoveBuff(BuffIndex buffIndex, bool recalculate)
        {
            int i = (int)buffIndex;
            if (i >= 0 && i < buffs.Length && buffs[i] > 0)
            {
                buffs[i]--;
                if (recalculate)
                {
                    RecalculateStats();
                }
            }
        }

        // A stackable buff gains a stack with its own timer; another one has its timer refreshed.
        public void AddTimedBuff(BuffDef buffDef, float duration)
        {
            if (!buffDef || buffDef.buffIndex == BuffIndex.None)
            {
                return;
            }
            TimedBuff existing = timedBuffs.FirstOrDefault(t => t.buffIndex == buffDef.buffIndex);
            if (!buffDef.canStack && existing != null)
            {
                existing.timer = Math.Max(existing.timer, duration);
                return;
            }
            timedBuffs.Add(new TimedBuff { buffIndex = buffDef.buffIndex, timer = duration });
            AddBuff(buffDef.buffIndex);
        }

        public void ClearTimedBuffs(BuffIndex buffIndex)
        {
            for (int i = timedBuffs.Count - 1; i >= 0; i--)
            {
                if (timedBuffs[i].buffIndex == buffIndex)
                {
                    timedBuffs.RemoveAt(i);
                    RemoveBuff(buffIndex, false);
                }
            }
            RecalculateStats();
        }

        public T AddItemBehavior<T>(int stack) where T : ItemBehavior
        {
            T behavior = GetComponent<T>();
            if (stack > 0)
            {
                if (!behavior)
                {
                    behavior = gameObject.AddComponent<T>();
                    behavior.body = this;
                }
                return behavior;
            }
            if (behavior)
            {
                UnityEngine.Object.Destroy(behavior);
            }
            return null;
        }

        public void ReplaceSkillIfItemPresent(GenericSkill skill, ItemIndex itemIndex, Skills.SkillDef skillDef)
        {
            if (!skill || !skillDef)
            {
                return;
            }
            if (inventory && inventory.GetItemCount(itemIndex) > 0)
            {
                skill.SetSkillOverride(this, skillDef, GenericSkill.SkillOverridePriority.Replacement);
            }
            else
            {
                skill.UnsetSkillOverride(this, skillDef, GenericSkill.SkillOverridePriority.Replacement);
            }
        }
    }

    public class HealthComponent : MonoBehaviour
    {
        public static class AssetReferences
        {
            public static GameObject bearEffectPrefab => LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/BearProc");
        }

        public float health = 100f;
        public float shield;
        public float barrier;
        public float magnetiCharge;
        public bool dontShowHealthbar;
        public float globalDeathEventChanceCoefficient = 1f;
        public CharacterBody body;

        public static event Action<HealthComponent, float, ProcChainMask> onCharacterHealServer;

        public float fullHealth => body ? body.maxHealth : health;
        public float fullShield => body ? body.maxShield : 0f;
        public float fullCombinedHealth => fullHealth + fullShield;
        public float fullBarrier => fullCombinedHealth;
        public bool alive => health > 0f;

        private void Awake()
        {
            body = GetComponent<CharacterBody>();
        }

        public void TakeDamage(DamageInfo damageInfo)
        {
            On.RoR2.HealthComponent.Chain_TakeDamage((self, info) => self.TakeDamageBody(info))(this, damageInfo);
        }

        // Barrier goes first, then shield, then health; a rejected hit does nothing.
        private void TakeDamageBody(DamageInfo damageInfo)
        {
            // The game's TakeDamage runs only on the server and logs a warning elsewhere; this
            // stub applies the hit wherever it is called.
            if (!alive || damageInfo.rejected)
            {
                return;
            }
            CharacterBody attackerBody = damageInfo.attacker ? damageInfo.attacker.GetComponent<CharacterBody>() : null;
            float damage = damageInfo.damage;
            if (damageInfo.crit)
            {
                damage *= 2f;
            }
            if (body && (damageInfo.damageType & DamageType.BypassArmor) == 0)
            {
                float armor = body.armor;
                damage *= armor >= 0f ? 100f / (100f + armor) : 2f - 100f / (100f - armor);
            }
            if (body)
            {
                body.OnTakeDamage();
            }
            if (attackerBody)
            {
                attackerBody.OnDealDamage();
            }
            float remaining = damage;
            float fromBarrier = Math.Min(barrier, remaining);
            barrier -= fromBarrier;
            remaining -= fromBarrier;
            float fromShield = Math.Min(shield, remaining);
            shield -= fromShield;
            remaining -= fromShield;
            health -= remaining;
            if (alive && (damageInfo.damageType & DamageType.Stun1s) != 0)
            {
                // A stunning hit puts the body's main state machine in a one-second stun.
                EntityStateMachine.FindByCustomName(gameObject, "Body")?.SetInterruptState(new EntityStates.StunState(), EntityStates.InterruptPriority.Stun);
            }
            if (!alive)
            {
                Die(damageInfo);
            }
        }

        private void Die(DamageInfo damageInfo)
        {
            health = 0f;
            GlobalEventManager.RaiseCharacterDeath(new DamageReport(damageInfo));
            if (body && body.master)
            {
                body.master.OnBodyDeath(body);
            }
            UnityEngine.Object.Destroy(gameObject);
        }

        // The HealthDecay item: a body holding N of it loses its full health over N seconds.
        private void FixedUpdate()
        {
            int decay = body && body.inventory ? body.inventory.GetItemCount(RoR2Content.Items.HealthDecay) : 0;
            if (alive && decay > 0)
            {
                health -= fullHealth / decay * Time.fixedDeltaTime;
                if (!alive)
                {
                    Die(new DamageInfo());
                }
            }
        }

        public float Heal(float amount, ProcChainMask procChainMask, bool nonRegen = true)
        {
            // The game's Heal runs only on the server and returns 0 with a warning elsewhere; this
            // stub heals wherever it is called.
            if (!alive || amount <= 0f)
            {
                return 0f;
            }
            float before = health;
            health = Math.Min(health + amount, fullHealth);
            onCharacterHealServer?.Invoke(this, amount, procChainMask);
            return health - before;
        }

        public void AddBarrier(float value)
        {
            if (alive)
            {
                barrier = Math.Min(barrier + value, fullBarrier);
            }
        }

        public void RechargeShield(float value)
        {
            if (alive)
            {
                shield = Math.Min(shield + value, fullShield);
            }
        }
    }
}
