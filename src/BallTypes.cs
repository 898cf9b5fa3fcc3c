/*
 * Builds one Ball.Spec per common, power-up and power-down item. Icon name, texture path and
 * visual-effects prefab path derive from the item's code_name, while effects and glow color come
 * from its parsed JSON parameters. Specs are stored by item id, and the item whose code_name is
 * common also becomes the default spec.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class BallTypes : GPBase
{
	public static Dictionary<int, Ball.Spec> ballSpecs = new Dictionary<int, Ball.Spec>();
	public static Ball.Spec common = null;
	
	public static void PopulateBallTypes()
	{
		List<Item> list = new List<Item>();
		list.AddRange(ItemAgent.FindItemsByType(Item.Type.CommonBall));
		list.AddRange(ItemAgent.FindItemsByType(Item.Type.PowerUpBall));
		list.AddRange(ItemAgent.FindItemsByType(Item.Type.PowerDownBall));

		foreach (Item item in list)
		{
			Ball.Spec spec = new Ball.Spec();
			spec.icon = "basketball_icon_" + item.code_name;
			spec.texture = ResourcesAgent.Load("Shooting/BallTextures/basketball_color_" + item.code_name, typeof(Texture)) as Texture;
			spec.visualEffectsPrefab = ResourcesAgent.Load( "VisualEffects/" + item.code_name, typeof(GameObject) ) as GameObject;
			spec.item = item;

			if (item.HasParameter("effects"))
			{
				ArrayList array = item.GetParameter("effects") as ArrayList;
				foreach (Hashtable json in array)
				{
					// The type string must exactly match a Ball.Effect.Type name, or Enum.Parse
					// throws.
					Ball.Effect.Type type = (Ball.Effect.Type) Enum.Parse(typeof(Ball.Effect.Type), (string)json["type"]);
					if (json.ContainsKey("param"))
					{
						ArrayList tmp = ((ArrayList)json["param"]);
						float[] param = new float[tmp.Count];
						for (int i = 0; i < tmp.Count; ++i)
						{
							// Parsed JSON numbers arrive boxed as double, so they are unboxed as
							// double before narrowing.
							param[i] = (float)(double)tmp[i];
						}
						
						spec.effects.Add(new Ball.Effect(type, param));
					}
					else
					{
						spec.effects.Add(new Ball.Effect(type));
					}
				}
			}

			if (item.HasParameter("glowColor"))
			{
				Reflect.FromJson<Color>(out spec.glowColor, item.GetParameter("glowColor"));
			}

			// A repeated item id overwrites the earlier spec.
			ballSpecs[item.id] = spec;

			if (item.code_name == "common")
			{
				common = spec;
			}
		}
	}
}
