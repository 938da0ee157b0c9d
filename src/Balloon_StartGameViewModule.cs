/*
 * Makes every non-null start button begin the game, first closing this view when isCloseThis is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;
using IcecreamView;

public class Balloon_StartGameViewModule : GameViewAbstractModule
{
	public bool isCloseThis;
	public Button[] startBtn;
	public override void OnInitView()
	{
		foreach (var item in startBtn) 
		{
			if (item != null)
				item.onClick.AddListener (OnClickBtn);
		}
		
	}
	void OnClickBtn()
	{
		if(isCloseThis)
			viewConnector.CloseView ();
		BalloonGameManager.Instance.GameStart ();

	}
}
