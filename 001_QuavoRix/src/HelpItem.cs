/*
 * Holds one help-menu entry's id, title and child list; setting title also shows it upper-cased in
 * titleText.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpItem : MonoBehaviour
{
	public int id = 0;
	public UIList subCategoryItemsList = null;

	public string m_title;
	public Text titleText = null;

	public string title
	{
		get 
		{
			return this.m_title;
		}
		set 
		{
			m_title = value;
			titleText.text = m_title.ToUpper ();
		}
	}
}
