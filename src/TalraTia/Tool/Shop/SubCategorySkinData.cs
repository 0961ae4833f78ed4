/*
 * Shop sub-category asset that holds skins. It is filled from a SubCategorySkinServer through
 * SkinManager, and DoOnAllItems passes each non-null skin to the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TalraTia.Tech;
using TalraTia.Tech.Items;

namespace TalraTia.Tool.Shop
{
	[CreateAssetMenu(fileName = "SubCategorySkinData", menuName = "TalraTia/Shop/Sub Category/Skin")]
	public class SubCategorySkinData : SubCategoryData
	{
		public List<Skin> skins;

		private SkinManager skinManager;

		protected override void Reset()
		{
			base.Reset();
			skins = new List<Skin>();
		}

		public override void DoOnAllItems(Action<Item> _action)
		{
			for (int i = 0; i < skins.Count; i++)
			{
				Skin skin = skins[i];
				if (skin == null)
					continue;
				else
				{
					_action.Invoke(skin);
				}
			}
		}

		public override void Initialize(SubCategoryServer subCategoryServer)
		{
			// Other server types are ignored, and base.Initialize is not called for them.
			if (!(subCategoryServer is SubCategorySkinServer _subCategorySkinServer))
				return;

			base.Initialize(subCategoryServer);

			skinManager = SkinManager.Instance;

			// The list is replaced only when the server lists skin ids; with none, the skins
			// already on the asset stay.
			if (_subCategorySkinServer.skinIds.Length != 0)
			{
				skins = new List<Skin>();
			}

			foreach (int skinId in _subCategorySkinServer.skinIds)
			{
				skins.Add(skinManager.GetSkin(x => x.id == skinId));
			}
		}
	}
}
