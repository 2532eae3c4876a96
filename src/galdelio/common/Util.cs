using UnityEngine;
using valretra;
using galdelio.data;
using galdelio.game;

namespace galdelio.common
{
	/**
	 * @class galdelio.common.Util
	 * @brief galdelio用ユーティリティ
	 */
	public class Util
	{
	}
}
