using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the prefab of each view class: the prefab of a class carries the class's name, and
/// Resources holds it under that name.
/// </summary>
public static class UIPrefabReferences
{
    private static Dictionary<Type, ResourceID> s_resource_ids = new Dictionary<Type, ResourceID>();

    #region Setup
    public static void setup()
    {
        s_resource_ids.Clear();
    }

    /// <summary>
    /// Calls the static register() of every tutorial, so each tutorial chain subscribes to the
    /// events that start it. The steps that follow a given tutorial come before the tutorials that
    /// follow any dismissal (the map buttons, the gem boost), so a chain's next step shows first.
    /// </summary>
    public static void register_tutorials()
    {
        TutorialHouseTap00.register();
        TutorialHouseTap01.register();
        TutorialFranchise03.register();
        TutorialHouseNew00.register();
        TutorialHouseNew01.register();
        TutorialGreatJob.register();
        TutorialMilestone00.register();
        TutorialMilestone01.register();
        TutorialPrestige00.register();
        TutorialPrestige01.register();
        TutorialPrestige02.register();
        TutorialPrestige03.register();
        TutorialPrestige04.register();
        TutorialPrestige05.register();
        TutorialPrestige06.register();
        TutorialPrestige07.register();
        TutorialPrestige08.register();
        TutorialPrestige09.register();
        TutorialPrestige10.register();
        TutorialPrestige11.register();
        TutorialPrestige12.register();
        TutorialPrestigePerk00.register();
        TutorialPrestigePerk01.register();
        TutorialPrestigePerk02.register();
        TutorialPrestigeReminder.register();
        TutorialLineage00.register();
        TutorialLineage01.register();
        TutorialLuckyEvent00.register();
        TutorialLuckyEvent01.register();
        TutorialGoldEmpire00.register();
        TutorialGoldEmpire01.register();
        TutorialGoldEmpire02.register();
        TutorialGoldEmpire03.register();
        TutorialGoldEmpire04.register();
        TutorialGemBoost01.register();
        TutorialGemBoost02.register();
        TutorialRewardCrates08.register();
        TutorialIronSource00.register();
        TutorialIronSource01.register();
        TutorialOfferWall.register();
        TutorialDailyGift.register();
        TutorialStarterPack.register();
        TutorialTapjoy.register();
        TutorialGemBoost00.register();
    }
    #endregion

    #region API
    public static string get_name(Type type)
    {
        return type.Name;
    }

    public static ResourceID get_resource_id<T>() where T : Component
    {
        Type type = typeof(T);
        ResourceID resource_id = null;
        if (!s_resource_ids.TryGetValue(type, out resource_id))
        {
            resource_id = new ResourceID(get_name(type));
            s_resource_ids[type] = resource_id;
        }

        return resource_id;
    }

    /// <summary>
    /// Instantiates the prefab of T. With is_renamed the instance takes the prefab's name instead
    /// of the name with "(Clone)".
    /// </summary>
    public static T instantiate<T>(bool is_renamed) where T : Component
    {
        return ResourceManager.create<T>(get_resource_id<T>(), null, is_renamed);
    }
    #endregion
}
