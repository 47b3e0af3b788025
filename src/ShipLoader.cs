/*
 * Builds ship units from templates. The first ShipLoader to wake becomes a persistent singleton,
 * and the public loaders add one to LevelLoader's object when none exists. LoadShipAsynInternal
 * loads the avatar model, then the ship and captain prefabs, instantiates them, and nests the
 * model and captain under the ship. LoadShipWarriorAsyn and LoadShipCreatureAsyn then replace the
 * ship's Ship component with a ShipWarrior or ShipCreature carrying the same movement settings.
 * They link the captain and configure the unit before passing it on.
 */
using System;
using UnityEngine;

public class ShipLoader : UnityEngine.MonoBehaviour
{
    private static ShipLoader Instance;
    static ShipLoader()
    {
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Only the extra component is removed; its GameObject stays.
            DestroyImmediate(this);
        }
    }

    void OnDestroy()
    {
        // A duplicate destroyed in Awake leaves the loader in use in place.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Both public loaders draw from this counter to give ship objects distinct name suffixes.
    /// </summary>
    private static int topId = 0;
    public static void LoadShipWarriorAsyn(ShipCard card, Vector3 position, Quaternion rotation, Action<ShipWarrior> onLoaded)
    {
        if (Instance == null)
        {
            // AddComponent runs Awake at once when the object is active, and that sets Instance.
            // If Awake did not run, the check below fails the load.
            LevelLoader.Instance.gameObject.AddComponent<ShipLoader>();
        }

        if (Instance == null || card == null || card.captainCard == null)
        {
            if (onLoaded != null)
            {
                onLoaded(null);
            }
            Debug.LogWarning("Instance == null || card == null || card.captainCard == null");
            return;
        }

        Instance.LoadShipAsynInternal(card.template, card.captainCard.template, position, rotation, delegate(
            GameObject objModel, 
            GameObject objShip, 
            GameObject objCaptain)
        {
            // A failed load (null objects) is handed on as null.
            if (objShip == null)
            {
                if (onLoaded != null)
                {
                    onLoaded(null);
                }
                return;
            }
            // For example, with topId at 4 an object named "Ship" becomes "Ship_(4)" and topId
            // moves to 5.
            objShip.name += "_(" + (topId++) + ")";
            Ship speedComponent = objShip.GetComponent<Ship>();
            // The movement and type settings are read off the prefab's Ship component before it is
            // destroyed, then copied onto the new ShipWarrior.
            float maxSpeed = speedComponent.maxSpeed;
            float acceleration = speedComponent.acceleration;
            float rotateSpeed = speedComponent.rotateSpeed;
            float greenRange = speedComponent.greenRange;
            float greenSpeedRate = speedComponent.greenSpeedRate;
            float outOfGreenSpeedRate = speedComponent.outOfGreenSpeedRate;
            float blueRange = speedComponent.blueRange;
            float blueSpeedRate = speedComponent.blueSpeedRate;
            ShipType shipType = speedComponent.shipType;
            if (speedComponent != null)
            {
                Destroy(speedComponent);
            }

            ShipWarrior ship = objShip.AddComponent<ShipWarrior>();
            ship.maxSpeed = maxSpeed;
            ship.acceleration = acceleration;
            ship.rotateSpeed = rotateSpeed;
            ship.greenRange = greenRange;
            ship.greenSpeedRate = greenSpeedRate;
            ship.outOfGreenSpeedRate = outOfGreenSpeedRate;
            ship.blueRange = blueRange;
            ship.blueSpeedRate = blueSpeedRate;
            ship.shipType = shipType;

            // If the captain object has no Captain component, the load stops after logging and
            // onLoaded is not called.
            Captain captain = objCaptain.GetComponent<Captain>();
            if (captain == null)
            {
                Debug.LogError("Load Captain Error");
                return;
            }

            captain.captainId = card.captainCard.template.CaptainId;
            ship.captain = captain;
            captain.ship = ship;

            ship.shipCard = card;
            ship.pid = card.pid;
            BattleMgr.Instance.AddUnit(ship);

            // The skinned mesh renderer is stored only outside the city scene.
            if (!Scene.IsInCity())
            {
                ship.SkinnedMeshRender = objModel.GetComponentInChildren<SkinnedMeshRenderer>();
            }

            // The ShipBasicSpellRule on the ship object is pointed at the new unit as its caster.
            ShipBasicSpellRule rule = ship.GetComponent<ShipBasicSpellRule>();
            rule.caster = ship;

            // An AnimatorMoveSender already on the model is reused, otherwise one is added; either
            // way it is bound to the ship.
            AnimatorMoveSender sender = objModel.GetComponent<AnimatorMoveSender>() ?? objModel.AddComponent<AnimatorMoveSender>();
            sender.Init(ship);

            if (onLoaded != null)
            {
                onLoaded(ship);
            }
        });
    }

    public static void LoadShipCreatureAsyn(int entry, Vector3 position, Quaternion rotation, Action<ShipCreature> onLoaded)
    {
        if (Instance == null)
        {
            LevelLoader.Instance.gameObject.AddComponent<ShipLoader>();
        }

        // Invalid entries, and entries whose ship is missing, return without calling onLoaded.
        if (Instance == null || entry <= 0)
            return;

        // Resolves the creature template, then its ship, avatar and captain templates. A missing
        // captain template makes LoadShipAsynInternal return without calling back.
        ShipCreatureTemplate sTemplate = TemplateDict<int, ShipCreatureTemplate>.GetTemplate(entry);

        if (sTemplate == null)
            return;

        ShipBaseTemplate shipTemplate = TemplateDict<int, ShipBaseTemplate>.GetTemplate(sTemplate.ShipId);

        if (shipTemplate == null)
            return;

        // Not null-checked here. The internal load looks up the same avatar id and calls back with
        // null objects when it is missing, so by the time materialPath is read below the template
        // was found.
        AvatarTemplate avatarTemplate = TemplateDict<int, AvatarTemplate>.GetTemplate(shipTemplate.Avatar);

        CaptainBaseTemplate captainTemplate = TemplateDict<int, CaptainBaseTemplate>.GetTemplate(sTemplate.CaptainId);

        Instance.LoadShipAsynInternal(shipTemplate, captainTemplate, position, rotation, delegate(
            GameObject objModel,
            GameObject objShip,
            GameObject objCaptain)
        {
            if (objShip == null)
            {
                if (onLoaded != null)
                {
                    onLoaded(null);
                }
                return;
            }
            // The creature's material override loads asynchronously and may land after onLoaded
            // has run.
            ChangeMaterial(objModel, avatarTemplate.materialPath); 

       
            // Creature ships get a "_cre_" suffix from the same counter, for example "_cre_(5)".
            objShip.name += "_cre_(" + (topId++) + ")";
            Ship speedComponent = objShip.GetComponent<Ship>();
            float maxSpeed = speedComponent.maxSpeed;
            float acceleration = speedComponent.acceleration;
            float rotateSpeed = speedComponent.rotateSpeed;
            float greenRange = speedComponent.greenRange;
            float greenSpeedRate = speedComponent.greenSpeedRate;
            float outOfGreenSpeedRate = speedComponent.outOfGreenSpeedRate;
            float blueRange = speedComponent.blueRange;
            float blueSpeedRate = speedComponent.blueSpeedRate;
            ShipType shipType = speedComponent.shipType;
            if (speedComponent != null)
            {
                Destroy(speedComponent);
            }

            ShipCreature ship = objShip.AddComponent<ShipCreature>();
            ship.maxSpeed = maxSpeed;
            ship.acceleration = acceleration;
            ship.rotateSpeed = rotateSpeed;
            ship.greenRange = greenRange;
            ship.greenSpeedRate = greenSpeedRate;
            ship.outOfGreenSpeedRate = outOfGreenSpeedRate;
            ship.blueRange = blueRange;
            ship.blueSpeedRate = blueSpeedRate;
            ship.shipType = shipType;

            Captain captain = objCaptain.GetComponent<Captain>();
            if (captain == null)
            {
                Debug.LogError("Load Captain Error");
                return;
            }

            captain.captainId = sTemplate.CaptainId;
            ship.captain = captain;
            captain.ship = ship;

            // The creature's identity, name and combat properties come from the creature template
            // rather than a card.
            ship.creatureEntry = sTemplate.Entry;
            ship.unitName = sTemplate.name;
            ship.combatPropId = sTemplate.CombatPropId;

            ShipBasicSpellRule rule = ship.GetComponent<ShipBasicSpellRule>();
            rule.caster = ship;

            // Unlike warriors, creatures store the skinned mesh renderer in every scene.
            ship.SkinnedMeshRender = objModel.GetComponentInChildren<SkinnedMeshRenderer>();

            AnimatorMoveSender sender = objModel.GetComponent<AnimatorMoveSender>() ?? objModel.AddComponent<AnimatorMoveSender>();
            sender.Init(ship);

            if (onLoaded != null)
            {
                onLoaded(ship);
            }
        });
    }

    /// <summary>
    /// Replaces the avatar's materials with a copy of the asset at materialPath; an empty or null
    /// path leaves them unchanged.
    /// </summary>
    private static void ChangeMaterial(GameObject avatar, string materialPath)
    {
        if (string.IsNullOrEmpty(materialPath))
            return;

        AssetLoader.LoadBy(avatar, materialPath, delegate(UnityEngine.Object asset)
        {
            // The avatar may have been destroyed while the material loaded; a destroyed avatar or
            // a missing asset skips the change.
            if (avatar == null || asset == null)
                return ;

            // A new Material copied from the loaded one, so changes to this avatar's material do
            // not reach the loaded asset.
            Material newMaterial = new Material(asset as Material); 
            ApplyMaterial(avatar, newMaterial);
        });
    }

    /// <summary>
    /// Assigns one material instance to every skinned and plain mesh renderer under the avatar,
    /// inactive ones included. It skips objects tagged Effect or carrying a ParticleSystem.
    /// </summary>
    private static void ApplyMaterial(GameObject avatar ,Material material)
    {
        if (material == null)
            return;

        foreach (var renderer in avatar.GetComponentsInChildren<SkinnedMeshRenderer>(true))
        {
            if (renderer.gameObject.CompareTag("Effect") || renderer.gameObject.GetComponent<ParticleSystem>() != null)
                continue;

            renderer.material = material;
        }

        foreach (var renderer in avatar.GetComponentsInChildren<MeshRenderer>(true))
        {
            if (renderer.gameObject.CompareTag("Effect") || renderer.gameObject.GetComponent<ParticleSystem>() != null)
                continue;

            renderer.material = material;
        }

        // The copy is handed to a MaterialAutoDestroy on the avatar, which is added if absent.
        MaterialAutoDestroy materialAutoDestroy = avatar.AddMissingComponent<MaterialAutoDestroy>();
        if (materialAutoDestroy != null)
        {
            materialAutoDestroy.material = material;
        }
    }


    /// <summary>
    /// Loads a ship in three asynchronous stages and calls onLoaded with model, ship and captain.
    /// Missing ship or captain templates log and return without a callback. A missing avatar
    /// template calls back with three nulls, and a null model returns silently.
    /// </summary>
    private void LoadShipAsynInternal(ShipBaseTemplate shipTemplate, CaptainBaseTemplate captainTemplate, Vector3 position, Quaternion rotation,
        Action<GameObject, GameObject, GameObject> onLoaded = null)
    {
        if (shipTemplate == null)
        {
            Debug.LogWarning("LoadShipAsynInternal failed, which shipTemplate is null");
            return;
        }

        if (captainTemplate == null)
        {
            Debug.LogWarning("LoadShipAsynInternal failed, which captainTemplate is null");
            return;
        }

        AvatarTemplate avatarTemplate = TemplateDict<int, AvatarTemplate>.GetTemplate(shipTemplate.Avatar);
        if (avatarTemplate == null)
        {
            if (onLoaded != null)
            {
                onLoaded(null, null, null);
            }
            Debug.LogWarning("LoadShipAsynInternal failed, which avatarTemplate is null, shipTemplate.Avatar is " + shipTemplate.Avatar);
            return;
        }
        
        // The model is loaded at the requested position and rotation, passed as the last two
        // arguments.
        AvatarLoader.Load(avatarTemplate, delegate(GameObject modelGo)
        {
            if (modelGo == null)
            {
                return;
            }

            // The captain prefab starts loading only after the ship prefab arrives, both at
            // Immediate priority, so both are present when instantiation begins.
            AssetLoader.Load(shipTemplate.AI, delegate(UnityEngine.Object shipAsset)
            {
                AssetLoader.Load(captainTemplate.AI, delegate(UnityEngine.Object captainAsset)
                {
                    GameObject objShip  = Instantiate(shipAsset, position, rotation) as GameObject;
                    // The model and captain go under child transforms named "Avatar" and
                    // "Captain", searched at any depth. Each is created directly under the ship
                    // when the prefab lacks it.
                    Transform avatarBox = TypeExtention.FindRecursively(objShip.transform, "Avatar");
                    if (avatarBox == null)
                    {
                        GameObject avatarBoxGo = new GameObject("Avatar");
                        avatarBoxGo.transform.AttachTo(objShip.transform,true);
                        avatarBox = avatarBoxGo.transform;
                    }
                    modelGo.transform.AttachTo(avatarBox,true);

                    GameObject objCaptain = Instantiate(captainAsset) as GameObject;
                    Transform captainBox = TypeExtention.FindRecursively(objShip.transform, "Captain");
                    if (captainBox == null)
                    {
                        GameObject captainBoxGo = new GameObject("Captain");
                        captainBoxGo.transform.AttachTo(objShip.transform, true);
                        captainBox = captainBoxGo.transform;
                    }
		            objCaptain.transform.AttachTo(captainBox,true);

                    if (onLoaded != null)
                    {
                        // The arguments come in the order model, ship, captain; both public
                        // loaders read the ship from the second position and treat null there as
                        // failure.
                        onLoaded(modelGo, objShip, objCaptain);
                    }
                },GameAsset.AssetLoadPriority.Immediate);
            },GameAsset.AssetLoadPriority.Immediate);
        }, position, rotation);
    }
}
