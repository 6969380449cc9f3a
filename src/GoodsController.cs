/*
 * Loads the goods table once from JSON and hands out its list. New profiles and the shop read it
 * through GetInstance and GetAllGoods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The goods table loaded from Resources/data/goods.
/// </summary>
[Serializable]
public class GoodsController {
	private static GoodsController instance;

	public List<Goods> goods;

	public static GoodsController GetInstance() {
		if (instance == null) {
			// Init replaces instance with the deserialized table, so this object only starts the
			// load.
			GoodsController goodsController = new GoodsController ();
			goodsController.Init ();
		}
		return instance;
	}

	private void Init() {
		string dataAsJson = Resources.Load<TextAsset> ("data/goods").text;
		instance = JsonUtility.FromJson<GoodsController> (dataAsJson);
	}

	public List<Goods> GetAllGoods() {
		return goods;
	}
}
