/*
 * Book definitions loaded from Xml/book_def into a list singleton that can be read by position or
 * by key. The constructor builds a key dictionary next to the list so key lookups need no scan.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/**
 * @brief 本のデータ
 */
namespace galdelio.data
{
	public class BookDef
	{
		public BookDef()
		{
			// Defaults for values the XML may not set; descs starts as three empty strings.
			displayName = "未設定";
			bleed = "未設定";
			favorite = "未設定";
			star = 0;
			imageIndex = 0;
			descs = new string[]{ string.Empty, string.Empty, string.Empty };
			displayOffsetX = 0;
			displayOffsetY = 0;
			isNew = false;
		}

		public string key{ set; get; }
		public string displayName{ set; get; }
		public string bleed{ set; get; }
		public string favorite{ set; get; }
		public int star{ set; get; }
		public string[] descs{ set; get; }
		public string imageFile{ set; get; }
		public int imageIndex{ set; get; }
		public int displayOffsetX{ set; get; }
		public int displayOffsetY{ set; get; }
		public bool isNew{ set; get; }
	}

	/**
	 * @brief ブックデータのリスト
	 */
	public class BookDefList : valretra.FkSingleton<BookDefList>
	{
		private List<BookDef> m_bookItems;
		private Dictionary<string, BookDef> m_bookItemDict;
		
		public BookDefList()
		{
			m_bookItems = valretra.FkUnityUtil.deserialize_from_resource<List<BookDef>>("Xml/book_def");

			m_bookItemDict = new Dictionary<string, BookDef>(m_bookItems.Count);
			foreach(var item in m_bookItems)
			{
				// Books without a key can be reached only by index; a repeated key makes
				// Dictionary.Add throw, which stops construction.
				if(item.key != null) m_bookItemDict.Add(item.key, item);
			}
		}

		public int num_of_items(){ return m_bookItems.Count; }
		/// <summary>
		/// Returns null past the end, but a negative index still throws from the list.
		/// </summary>
		public BookDef get_item(int index){ return index < num_of_items() ? m_bookItems[index] : null; }
		/// <summary>
		/// Throws KeyNotFoundException for an unknown key instead of returning null.
		/// </summary>
		public BookDef get_item(string key){ return m_bookItemDict[key]; }
	}
}
