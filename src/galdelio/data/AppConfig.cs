/*
 * Singleton that deserializes Xml/app_config into AppConfigData once, when first constructed, and
 * exposes it read-only through data.
 */
using UnityEngine;

using valretra;

/**
 * @brief 設定
 * @description xml内で未記載のものは標準値を採用
 */
namespace galdelio.data
{
	public class AppConfig : valretra.FkSingleton<AppConfig>
	{
		private AppConfigData m_data;
		
		public AppConfig()
		{
			m_data = valretra.FkUnityUtil.deserialize_from_resource<AppConfigData>("Xml/app_config");
		}

		public AppConfigData data{ get{ return m_data; } }
	}

	/**
	 * @class AppConfigData
	 * @description シリアライズ専用クラス
	 */
	public class AppConfigData
	{
		/// <summary>
		/// These initializers supply 3 and 5, which remain whenever deserialization does not set
		/// the matching public property.
		/// </summary>
		private float m_fusumaThreshouldMid = 3;
		private float m_fusumaThreshouldHi = 5;
		
		/**
		 * @brief ハイラインの重量
		 */
		public float fusumaThreshouldMid{ get{ return m_fusumaThreshouldMid; } set{ m_fusumaThreshouldMid = value; } }

		/**
		 * @brief 最高ラインの重量
		 */
		public float fusumaThreshouldHi{ get{ return m_fusumaThreshouldHi; } set{ m_fusumaThreshouldHi = value; } }
	}
}
