/*
 * Drives the cash shop panel. It opens for a receiver object, turns its five buttons into
 * purchases through BillingManager, and shows success or failure popups. BillingManager reports
 * results through the static OnCompletePurchased and OnFailPurchased, which only set static flags;
 * this instance's FixedUpdate turns those flags into popups. Each exit that closes the panel plays
 * the close tweens and sends OnCompletePurchased to the receiver by SendMessage, whatever the
 * result, so the receiver needs a method with that name.
 */
using UnityEngine;

public class BillingUIManager : MonoBehaviour {
	
	public HeroGameMainManager mainManager_;
	public HeroGameUIManager gameUIManager_;
	public HeroGameUIMainManager uiMainManager_;
	public PopupControl popupControl_;

	/// <summary>
	/// Object that receives OnCompletePurchased when the panel closes. SetEnableUI sets it, so
	/// SetEnableUI must run before any close path.
	/// </summary>
	public GameObject pRecevier_;
	
	public GameObject backButton_;
	public GameObject cashButton1_;
	public GameObject cashButton2_;
	public GameObject cashButton3_;
	public GameObject cashButton4_;
	public GameObject cashButton5_;
	public UIPlayTween billingTween_;
	public UIPlayTween billingBgTween_;
	public UILabel titleText_;
	public UILabel[] cashPriceText_;
	public UILabel[] cashSoulText_;
	
	/// <summary>
	/// Debounce flag, set by any handled tap and cleared by EnableButton 0.5 seconds later, so
	/// further taps in that window are dropped.
	/// </summary>
	private bool bDisableButton_;
	private int cashSoul_;

	/// <summary>
	/// Static because BillingManager's static callbacks set these flags without any reference to an
	/// instance.
	/// </summary>
	private static bool bShowSuccessPopup_ = false;
	private static bool bShowFailPopup_ = false;
	private static string failMsg_;

	void Awake() {
		// Assigning null first removes any handler already attached to the button, leaving only
		// this one.
		UIEventListener.Get(backButton_).onClick = null;
		UIEventListener.Get(backButton_).onClick += BackButton;

		UIEventListener.Get(cashButton1_).onClick = null;
		UIEventListener.Get(cashButton1_).onClick += CashButton1;

		UIEventListener.Get(cashButton2_).onClick = null;
		UIEventListener.Get(cashButton2_).onClick += CashButton2;

		UIEventListener.Get(cashButton3_).onClick = null;
		UIEventListener.Get(cashButton3_).onClick += CashButton3;

		UIEventListener.Get(cashButton4_).onClick = null;
		UIEventListener.Get(cashButton4_).onClick += CashButton4;

		UIEventListener.Get(cashButton5_).onClick = null;
		UIEventListener.Get(cashButton5_).onClick += CashButton5;
	}
	
	public void SetEnableUI(GameObject pRecevier) {
		
		uiMainManager_.SetCurrentUI(gameObject);
		
		billingTween_.Play(true);
		billingBgTween_.Play(true);

		pRecevier_ = pRecevier;
		bDisableButton_ = false;
		// Clearing the static flags here drops a result left over from an earlier opening, so no
		// stale popup appears.
		bShowSuccessPopup_ = false;
		bShowFailPopup_ = false;

		titleText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CASH_BILLING_TITLE);
		// Fills five price labels and five soul labels from consecutive text ids starting at the
		// _1 constants, so both arrays need at least five entries.
		for (int i = 0; i < 5; i++) {
			cashPriceText_[i].text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CASH_BILLING_PRICE_1 + i);
			cashSoulText_[i].text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CASH_BILLING_SOUL_1 + i);
		}
	}

	void FixedUpdate () {

		if (bShowSuccessPopup_) {
			bShowSuccessPopup_ = false;
			ShowSuccessPopup();
		}
		if (bShowFailPopup_) {
			bShowFailPopup_ = false;
			ShowFailPopup();
		}
	}
	
	public void OnBackKey() {
		
		if (bDisableButton_) {
			return;
		}
		
		bDisableButton_ = true;
		Invoke("EnableButton", 0.5f);

		// While a popup is open the back key only dismisses it, and the panel stays open.
		if (popupControl_.bShow_) {
			popupControl_.DismissUI();
		} else {
			BackUI();
			pRecevier_.SendMessage("OnCompletePurchased");
		}
	}
	
	public void BackUI() {
		
		billingTween_.Play(false);
		billingBgTween_.Play(false);
		
		uiMainManager_.SetCurrentUI(uiMainManager_.gameObject);
	}
	
	public void BackButton(GameObject button) {
		
		if (bDisableButton_) {
			return;
		}
		
		bDisableButton_ = true;
		Invoke("EnableButton", 0.5f);

		BackUI();
		pRecevier_.SendMessage("OnCompletePurchased");
	}

	/// <summary>
	/// Each cash button stores its amount and lets BuyCash map it back to the matching SKU.
	/// </summary>
	public void CashButton1(GameObject button) {
		cashSoul_ = BillingManager.CASH_VALUE1;
		BuyCash(cashSoul_);
	}

	public void CashButton2(GameObject button) {
		cashSoul_ = BillingManager.CASH_VALUE2;
		BuyCash(cashSoul_);
	}

	public void CashButton3(GameObject button) {
		cashSoul_ = BillingManager.CASH_VALUE3;
		BuyCash(cashSoul_);
	}

	public void CashButton4(GameObject button) {
		cashSoul_ = BillingManager.CASH_VALUE4;
		BuyCash(cashSoul_);
	}

	public void CashButton5(GameObject button) {
		cashSoul_ = BillingManager.CASH_VALUE5;
		BuyCash(cashSoul_);
	}

	/// <summary>
	/// The debounce is checked here rather than in the button handlers, so cashSoul_ is still
	/// overwritten by a dropped tap. An amount matching no CASH_VALUE starts no purchase.
	/// </summary>
	private void BuyCash(int cash) {

		if (bDisableButton_) {
			return;
		}
		
		bDisableButton_ = true;
		Invoke("EnableButton", 0.5f);
	
		if (cash == BillingManager.CASH_VALUE1) {
			BillingManager.purchase(BillingManager.CASH_TYPE1);
		} else if (cash == BillingManager.CASH_VALUE2) {
			BillingManager.purchase(BillingManager.CASH_TYPE2);
		} else if (cash == BillingManager.CASH_VALUE3) {
			BillingManager.purchase(BillingManager.CASH_TYPE3);
		} else if (cash == BillingManager.CASH_VALUE4) {
			BillingManager.purchase(BillingManager.CASH_TYPE4);
		} else if (cash == BillingManager.CASH_VALUE5) {
			BillingManager.purchase(BillingManager.CASH_TYPE5);
		}
	}

	public static void OnCompletePurchased() {
		bShowSuccessPopup_ = true;
	}

	/// <summary>
	/// The popup calls back by method name, OnSuccessConfirm or OnCancelButton on this object, so
	/// those names must match the public methods below.
	/// </summary>
	private void ShowSuccessPopup() {
		popupControl_.SetShowPopup(HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CASH_BILLING_SUCCESS), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CASH_BILLING_SUCCESS_DESC), gameObject, true,
		                           HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL), "OnSuccessConfirm", "OnCancelButton");
	}

	public void OnSuccessConfirm() {
		// Achievement title 40 is requested only after the player confirms the success popup, not
		// when the currency is added.
		mainManager_.achievementManager_.SetType12();
		BackUI();
		pRecevier_.SendMessage("OnCompletePurchased");
	}

	public void OnFailConfirm() {
		BackUI();
		pRecevier_.SendMessage("OnCompletePurchased");
	}

	public void OnCancelButton() {
		BackUI();
		pRecevier_.SendMessage("OnCompletePurchased");
	}

	/// <summary>
	/// Only the last message is kept. ShowFailPopup shows fixed localized texts and does not
	/// display failMsg_.
	/// </summary>
	public static void OnFailPurchased(string msg) {
		bShowFailPopup_ = true;
		failMsg_ = msg;
	}

	private void ShowFailPopup() {
		popupControl_.SetShowPopup(HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CASH_BILLING_FAIL), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CASH_BILLING_FAIL_DESC), gameObject, true,
		                                HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL), "OnFailConfirm", "OnCancelButton");
	}

	/// <summary>
	/// Invoke target that clears the debounce flag.
	/// </summary>
	void EnableButton() {
		bDisableButton_ = false;
	}
}
