/*
 * Checks purchases for a fresh player. Cash stays at 100 until AndroidJavaObject.SetPaid(true),
 * and the unpaid stamina offer closes its popup without setting isInfiniteFatique.
 */
using UnityEngine;
using Xunit;

public class PurchaseTests : Play
{
	[Fact]
	public void CashShopPaysOnlyWhenBillingAnswersPaid()
	{
		Host host = NewPlayer();
		host.Tap("cash");
		host.Wait(1f);
		host.TapAt(-147, 20);
		host.Wait(1f);
		Assert.Equal(100, Saved.cash);

		// The same tap now pays, adding costData entry 1's get_cash.
		AndroidJavaObject.SetPaid(true);
		host.TapAt(-147, 20);
		host.Wait(1f);
		Assert.Equal(100 + DataManager.Instance.costData.list[1].get_cash, Saved.cash);
	}

	[Fact]
	public void InfiniteStaminaOfferGrantsNothingUnpaid()
	{
		Host host = NewPlayer();
		host.Tap("fatique");
		host.Wait(1f);
		host.TapAt(-294, 20);
		Assert.Contains("okBtn", host.Screen());
		host.Tap("okBtn");
		host.Wait(1f);
		Assert.DoesNotContain("Popup(Clone)", host.Screen());
		Assert.False(Saved.isInfiniteFatique);
	}
}
