using UnityEngine;

public class BonusTypeHandler : BonusHandler
{
	protected override void OnTrigBonus(BonusDoor bonusDoor)
	{
		if (bonusDoor.GetComponent<Collider>().enabled)
		{
			bonusDoor.ShowQuestionMark(false);
			return;
		}
		var hud = CurvyMainGameController.Instance.gameHUD;
		switch (bonusDoor.bonusType)
		{
			case BonusDoor.BonusType.Money:
				hud.AddMoney(bonusDoor.bonus);
				break;
			case BonusDoor.BonusType.Score:
				hud.AddScore(bonusDoor.bonus);
				break;
			case BonusDoor.BonusType.GameOver:
				CurvyMainGameController.Instance.GameOver();
				break;
		}
		bonusDoor.ScaleDisappear();
	}
}
