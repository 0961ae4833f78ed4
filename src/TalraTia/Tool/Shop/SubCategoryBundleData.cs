/*
 * Shop sub-category asset that holds bundles. Initialize fills the list from a
 * SubCategoryBundleServer's ids through ItemManager, and DoOnAllItems hands each item inside those
 * bundles to a callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TalraTia.Tech;
using TalraTia.Tech.Items;

namespace TalraTia.Tool.Shop
{
	[CreateAssetMenu(fileName = "SubCategoryBundle", menuName = "TalraTia/Shop/Sub Category/Bundle")]
	public class SubCategoryBundleData : SubCategoryData
	{
		public List<Bundle> bundles;

		private ItemManager itemManager;

		protected override void Reset()
		{
			base.Reset();
			bundles = new List<Bundle>();
		}

		public override void DoOnAllItems(Action<Item> _action)
		{
			for (int i = 0; i < bundles.Count; i++)
			{
				Bundle _bundle = bundles[i];
				// Null bundles are skipped, and so are contents whose id resolves to no item.
				if (_bundle == null)
					continue;

				foreach (PackContent _packContent in _bundle.contents)
				{
					Item _item = ItemManager.Instance.GetItem(_packContent.id);
					if (_item != null)
						_action.Invoke(_item);
				}
			}
		}

		public override void Initialize(SubCategoryServer subCategoryServer)
		{
			// Any other server type returns here without calling base.Initialize. A found pack
			// that is not a Bundle throws on the cast below.
			if (!(subCategoryServer is SubCategoryBundleServer _subCategoryBundleServer))
				return;

			base.Initialize(subCategoryServer);

			itemManager = ItemManager.Instance;

			foreach (int bundleId in _subCategoryBundleServer.bundleIds)
			{
				bundles.Add((Bundle)itemManager.GetPack(x => x.id == bundleId));
			}
		}
	}
}
