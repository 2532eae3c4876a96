/*
 * Debug spinner bound to one key of DebugUI's static integer table. The dec and inc buttons step
 * the value by m_step within -1..m_maxValue, and a tap on this object sets it to -1. Each change
 * rewrites this object's Text as the label plus the value's text.
 */
using lanralin;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace galdelio.ui
{
	public class DebugSpinButton : UIBehaviour, IPointerClickHandler
	{
		[SerializeField]	string	m_label	= string.Empty;
		[SerializeField]	string	m_key;
		
		// 表示用
		[SerializeField]	string	m_valueFormat		= "{0}";
		[SerializeField]	string[]	m_valueLabelTable			= null;
		
		[SerializeField]	int	m_step		=	1;
		[SerializeField]	int	m_maxValue	=	10;

		// 表示文字列を表示するテキスト
		Text m_labelText;

		// 値を増減させるボタンを取得
		[SerializeField]	Button m_decButton	=	null;
		[SerializeField]	Button m_incButton	=	null;

		public int value {
			// Reads and writes DebugUI's shared static table, so spinners with the same key share
			// one value.
			get { return DebugUI.get_int_value(m_key); }
			set { DebugUI.set_int_value(m_key, value); }
		}

		protected override void Awake()
		{
			base.Awake();
			
			m_labelText = GetComponent<Text>();

			m_decButton.onClick.AddListener(dec_value);
			m_incButton.onClick.AddListener(inc_value);
		}

		// 表示値に対応するラベルを取得
		string get_value_label()
		{
			int v = value;

			// -1 means no forced value and is shown as なし.
			if (v < 0) {
				return "なし";
			}
			// With an empty table the value is formatted, so format "{0}h" and 7 give "7h";
			// otherwise the table is indexed by the value.
			if (m_valueLabelTable.Length == 0) {
				return string.Format(m_valueFormat,  v);
			}
			else {
				return m_valueLabelTable[v];
			}
		}

		// ラベル更新
		public virtual void update_label()
		{
			m_labelText.text = m_label + get_value_label();
		}

		// 値を増減させる
		void dec_value()
		{
			add_value(-m_step);
		}
		void inc_value()
		{
			add_value(m_step);
		}
		void add_value(int v)
		{
			// With step 1 and max 10, 10 + 1 stays 10 and -1 - 1 stays -1.
			value = Mathf.Clamp(value + v, -1, m_maxValue);
			update_label();
		}

		/// タップされたら「なし(-1)」に変える 
		public void OnPointerClick(PointerEventData eventData)
		{
			value = -1;
			update_label();
		}
	}
}
