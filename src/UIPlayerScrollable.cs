/*
 * Component with a single public UISprite field, m_bg, and no behaviour of its own.
 */
using UnityEngine;

public class UIPlayerScrollable : MonoBehaviour
{
	public UISprite m_bg;
}
