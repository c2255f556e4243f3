/*
 * Runs the menu's shop against coins and items kept in ObscuredPrefs, checking prices, balance and
 * button labels after each click. Shop seeds the coins, loads the menu, opens the shop and steps
 * once so its labels are filled. Labels are read by object name through Ui.Text, and whether a Buy
 * or Price object exists is itself part of the state being checked.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	static void Shop(int coins)
	{
		ObscuredPrefs.SetInt("Coins", coins);
		Ui.Load<mPanelSystem>("mMenu");
		Ui.Click("ShopButton");
		Host.Step();
	}

	[Fact]
	public void SkinBuyAndSelect()
	{
		Shop(300);
		Assert.Equal("300 coins", Ui.Text("ShopCoins"));
		Assert.Equal("250 coins", Ui.Text("Skin2Price"));
		// 300 - 250 = 50, and buying also selects the skin.
		Ui.Click("Skin2Buy");
		Assert.Equal("50 coins", Ui.Text("ShopCoins"));
		Assert.Equal("Selected", Ui.Text("Skin2Price"));
		Assert.Null(GameObject.Find("Skin2Buy"));
		Assert.Equal("Select", Ui.Text("Skin0Buy"));
		Assert.Null(GameObject.Find("Skin0Price"));
		// Not enough coins: nothing bought.
		Ui.Click("Skin1Buy");
		Assert.Equal("50 coins", Ui.Text("ShopCoins"));
		Assert.Equal("Buy", Ui.Text("Skin1Buy"));
		Assert.False(ObscuredPrefs.GetBool("BuySkin1", false));
		// A bought skin is selected for free.
		Ui.Click("Skin0Buy");
		Assert.Equal(0, ObscuredPrefs.GetInt("SelectSkin", -1));
		Assert.Equal("Selected", Ui.Text("Skin0Price"));
		// Skin 2 stays bought and goes back to Select.
		Assert.Equal("Select", Ui.Text("Skin2Buy"));
		Assert.Equal("50 coins", Ui.Text("ShopCoins"));
	}

	[Fact]
	public void SkillLevels()
	{
		Shop(40);
		// 40 coins is below the price of 50, so nothing changes.
		Ui.Click("HealthSkillBuy");
		Assert.Equal("0/3 50 coins 40 coins", Ui.Text("HealthSkillLevel") + " " + Ui.Text("HealthSkillPrice") + " " + Ui.Text("ShopCoins"));
		ObscuredPrefs.SetInt("Coins", 360);
		Ui.Click("HealthSkillBuy");
		Assert.Equal("1/3 100 coins 310 coins", Ui.Text("HealthSkillLevel") + " " + Ui.Text("HealthSkillPrice") + " " + Ui.Text("ShopCoins"));
		// The levels cost 50, 100 and 200: 360 - 350 = 10.
		Ui.Click("HealthSkillBuy");
		Ui.Click("HealthSkillBuy");
		Assert.Equal("3/3 10 coins", Ui.Text("HealthSkillLevel") + " " + Ui.Text("ShopCoins"));
		// At the last level the Buy button and the price are removed.
		Assert.Null(GameObject.Find("HealthSkillBuy"));
		Assert.Null(GameObject.Find("HealthSkillPrice"));
		Assert.Equal(3, ObscuredPrefs.GetInt("HealthSkillHunter"));
		// A lower level (a cloud load) shows the Buy button and the price again.
		ObscuredPrefs.SetInt("HealthSkillHunter", 1);
		// Showing the shop again rereads the level.
		Ui.Show("Shop");
		Assert.Equal("1/3 100 coins Buy", Ui.Text("HealthSkillLevel") + " " + Ui.Text("HealthSkillPrice") + " " + Ui.Text("HealthSkillBuy"));
	}

	[Fact]
	public void CloudSaveThenLoad()
	{
		ObscuredPrefs.SetString("Nick", "Bob");
		Shop(120);
		ObscuredPrefs.SetInt("Kills", 7);
		ObscuredPrefs.SetInt("HealthSkillHunter", 2);
		ObscuredPrefs.SetBool("BuySkin2", true);
		ObscuredPrefs.SetInt("SelectSkin", 2);
		Ui.Show("Menu");
		// The first click signs in; the next opens the cloud panel.
		Ui.Click("CloudButton");
		// Once signed in, the first click opens no panel.
		Assert.True(Prime31.PlayGameServices.isSignedIn() && GameObject.Find("Cloud") == null);
		Ui.Click("CloudButton");
		Ui.Click("SaveButton");
		Host.Step();
		// Everything is zeroed, so only the load can bring the values back.
		ObscuredPrefs.SetInt("Coins", 0);
		ObscuredPrefs.SetInt("Kills", 0);
		ObscuredPrefs.SetInt("HealthSkillHunter", 0);
		ObscuredPrefs.SetBool("BuySkin2", false);
		ObscuredPrefs.SetInt("SelectSkin", 0);
		Ui.Show("Shop");
		UILabel coins = GameObject.Find("ShopCoins").GetComponent<UILabel>();
		// The shop label reads 0 before the load.
		Assert.Equal("0 coins", coins.text);
		Ui.Show("Cloud");
		Ui.Click("LoadButton");
		// The load shows a waiting label until its result arrives a step later.
		Assert.Equal("Loading...", Ui.Text("SimpleLabel"));
		Host.Step();
		Assert.True(ObscuredPrefs.GetInt("Coins") == 120 && ObscuredPrefs.GetInt("Kills") == 7 && ObscuredPrefs.GetInt("HealthSkillHunter") == 2);
		Assert.True(ObscuredPrefs.GetBool("BuySkin2", false) && ObscuredPrefs.GetInt("SelectSkin") == 2);
		Assert.Null(GameObject.Find("SimpleLabel"));
		Assert.Equal("Money: 120 Kills: 7 Bob", Ui.Text("AccountCoins") + " " + Ui.Text("AccountKills") + " " + Ui.Text("NickInput"));
		// The same shop label updates after the load.
		Assert.Equal("120 coins", coins.text);
	}
}
