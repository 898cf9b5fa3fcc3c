/*
 * Caches promotions by id from "promotions" results. A promotion already cached is updated in
 * place through CopyData, so references callers already hold see the new data. New ids are added
 * as received. The dictionary is public and read directly.
 */
using System.Collections;
using System.Collections.Generic;

public static class PromotionAgent
{
    public static Dictionary<int, Promotion> promotions = new Dictionary<int, Promotion>();

    static PromotionAgent() {
        WebAgent.HandleWebResults("promotions", PromotionHandler);
    }

    public static void Initialize() {}

    public static Promotion GetPromotionById(int id) {
        // Throws KeyNotFoundException for an id not cached.
        return promotions[id];
    }

    private static void PromotionHandler(object promotionsJson, ref bool interrupt) {
        foreach (Hashtable obj in (ArrayList)promotionsJson) {
            Promotion rcvdPromotion;
            Reflect.FromJson(out rcvdPromotion, obj);

            Promotion localPromotion;
            if (promotions.TryGetValue(rcvdPromotion.id, out localPromotion)) {
                localPromotion.CopyData(rcvdPromotion);
            } else {
                promotions[rcvdPromotion.id] = rcvdPromotion;
            }
        }

    }

}
