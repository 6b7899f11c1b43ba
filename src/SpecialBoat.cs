/*
 * Click handler that passes its own GameObject to GameManager.EnableX5Profit.
 */
using UnityEngine;

public class SpecialBoat : MonoBehaviour
{
	public void OnClick()
	{
		GameManager.Instance.EnableX5Profit(this.gameObject);
	}
}
