using UnityEngine;

/// <summary>
/// Shared notice / question popup. Its buttons hide it and send the caller's message name to the
/// receiver; DismissUI (the back key's path) only hides it.
/// </summary>
public class PopupControl : MonoBehaviour {

	public UIPlayTween		popupTween_			= null;

	public GameObject		confirmButton_		= null;
	public GameObject		cancelButton_		= null;

	public UILabel			titleText_			= null;
	public UILabel			msgText_			= null;
	public UILabel			confirmButtonText_	= null;
	public UILabel			cancelButtonText_	= null;

	public bool				bShow_;

	private GameObject		receiver_;
	private string			confirmMsg_;
	private string			cancelMsg_;

	private bool			bDisableButton_;

	void Awake () {
		bShow_ = false;
		bDisableButton_ = false;

		UIEventListener.Get(confirmButton_).onClick = null;
		UIEventListener.Get(confirmButton_).onClick += ConfirmButton;

		UIEventListener.Get(cancelButton_).onClick = null;
		UIEventListener.Get(cancelButton_).onClick += CancelButton;
	}

	public void SetShowPopup(string title, string msg, GameObject receiver, bool oneButton, string confirmText, string cancelText, string confirmMsg, string cancelMsg)
	{
		bShow_ = true;
		receiver_ = receiver;
		confirmMsg_ = confirmMsg;
		cancelMsg_ = cancelMsg;

		popupTween_.Play(true);

		titleText_.text = title;
		msgText_.textEx = msg;
		confirmButtonText_.text = confirmText;
		cancelButtonText_.text = cancelText;

		// A notice shows the confirm button only.
		cancelButton_.SetActive(!oneButton);
	}

	public void DismissUI()
	{
		bShow_ = false;
		popupTween_.Play(false);
	}

	public void ConfirmButton(GameObject button)
	{
		Answer(confirmMsg_);
	}

	public void CancelButton(GameObject button)
	{
		Answer(cancelMsg_);
	}

	// Hidden before the answer is sent, so the receiver may open the next popup from it.
	void Answer(string msg)
	{
		if(!bShow_ || bDisableButton_) { return; }
		bDisableButton_ = true;
		Invoke("EnableButton", 0.3f);

		DismissUI();
		receiver_.SendMessage(msg);
	}

	void EnableButton()
	{
		bDisableButton_ = false;
	}
}
