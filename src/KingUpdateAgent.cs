using UnityEngine;

public static class KingUpdateAgent
{
    public static KingUpdate kingUpdate;

    static KingUpdateAgent()
    {
        WebAgent.HandleWebResults("kingUpdate", OnKingUpdate, false);
    }
    public static void Initialize() {}

    private static void OnKingUpdate(object results, ref bool interrupt)
    {
        // This instance is replaced by FromJson's out parameter.
        kingUpdate = new KingUpdate();
        Reflect.FromJson(out kingUpdate, results);

        if (kingUpdate.becameKing == true)
        {
            Messenger.OnBecameKing();
            /// We track this event as a fire and forget event since we might cease existing.
            Analytics.TriggerEvent("Became King", false);
        }
    }
}
