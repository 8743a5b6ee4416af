/*
 * Writes game values into the on-screen labels and bars, and shows or hides each label and the
 * game-over panel by activating its object. ReduceHealth reports back to GameController once when
 * health first falls below a fifth of its maximum, and whenever health reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

//the game screen: labels, bars and the game over panel
public class UIController : MonoBehaviour
{
	public Text levelText, currencyText, menuCurrencyText, messageText, helpText, adText;
	public Slider healthSlider, waterSlider, staminaSlider;
	public GameObject gameOverPanel;
	
	/// <summary>
	/// Set on the first low-energy warning and never cleared here, so the warning comes at most
	/// once per UIController.
	/// </summary>
	bool lowEnergyShown;
	
	public void UpdateGameplayLevel()
	{
		levelText.text = "Level " + Controller.GetLevel ();
	}
	
	public void UpdateGameplayCurrencyText(int currency)
	{
		currencyText.text = currency.ToString ();
	}
	
	public void UpdateMenuUI()
	{
		menuCurrencyText.text = Controller.GetCurrency ().ToString ();
	}
	
	#region labels
	
	public void SetMessageText(string text)
	{
		messageText.text = text;
	}
	
	public void ShowMessageText()
	{
		messageText.gameObject.SetActive (true);
	}
	
	public void HideMessageText()
	{
		messageText.gameObject.SetActive (false);
	}
	
	public void SetHelpText(string text)
	{
		helpText.text = text;
	}
	
	public void ShowHelpText()
	{
		helpText.gameObject.SetActive (true);
	}
	
	public void HideHelpText()
	{
		helpText.gameObject.SetActive (false);
	}
	
	public void SetAdText(string text)
	{
		adText.text = text;
	}
	
	public void ShowAdText()
	{
		adText.gameObject.SetActive (true);
	}
	
	public void HideAdText()
	{
		adText.gameObject.SetActive (false);
	}
	
	#endregion
	
	public void ShowGameOverItems()
	{
		gameOverPanel.SetActive (true);
	}
	
	#region bars
	
	public void ReduceHealth(int damage)
	{
		healthSlider.value -= damage;
		
		// With a maximum of 100, a hit of 85 leaves 15, which is below 20 and warns; another 5
		// leaves 10 and stays quiet. The slider clamps at 0, so a killing hit lands exactly on 0.
		if (healthSlider.value <= 0)
		{
			GameController.SharedController ().SliderEmpty ();
		}
		else if (healthSlider.value < healthSlider.maxValue * 0.2f && !lowEnergyShown)
		{
			lowEnergyShown = true;
			GameController.SharedController ().SliderLessThan20 ("Low Energy");
		}
	}
	
	/// <summary>
	/// The slider keeps the result within its range, so healing cannot pass the maximum.
	/// </summary>
	public void HealPlayerHealth(float healVal)
	{
		healthSlider.value += healVal;
	}
	
	public void RefillHealth()
	{
		healthSlider.value = healthSlider.maxValue;
	}
	
	public void RefillWater()
	{
		waterSlider.value = waterSlider.maxValue;
	}
	
	public void RefillStamina()
	{
		staminaSlider.value = staminaSlider.maxValue;
	}
	
	#endregion
}
