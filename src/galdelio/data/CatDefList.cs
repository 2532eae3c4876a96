/*
 * Singleton that maps cat prefab names to CatGameObjDef entries deserialized from Xml/cat_def and
 * offers lookups by key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/**
 * @brief 猫データ
 */
namespace galdelio.data
{
	public class CatDefList : valretra.FkSingleton<CatDefList>
	{
		// キーに猫のプレハブ名、値にCatGameObjDef
		private Dictionary<string, CatGameObjDef> m_catDefs;
		
		public CatDefList()
		{
			List<CatGameObjDef> catDefs = valretra.FkUnityUtil.deserialize_from_resource<List<CatGameObjDef>>("Xml/cat_def");
			m_catDefs = new Dictionary<string, CatGameObjDef>(catDefs.Count);
			foreach(var def in catDefs)
			{
				// Unlike BookDefList, every entry here needs a unique non-null key; a null or
				// repeated key throws during construction.
				m_catDefs.Add(def.key, def);
			}
		}

		public string[] get_keys(){
			// Returns a fresh array that callers may sort; its order follows the dictionary and is
			// not guaranteed.
			var ret = new string[m_catDefs.Count];
			m_catDefs.Keys.CopyTo(ret, 0);
			return ret;
		}

		public List<CatGameObjDef> get_cats(){ return new List<CatGameObjDef>(m_catDefs.Values); }
		/// <summary>
		/// Both lookups throw KeyNotFoundException for an unknown key.
		/// </summary>
		public CatGameObjDef get_cat(string key){ return m_catDefs[key]; }
		public string get_sprite_dir(string key){ return m_catDefs[key].spriteDir; }
	}
}
