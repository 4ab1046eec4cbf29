// Stand-in for the phone platform SDK's document dialog types (DialogCompleteCallBackLib).
namespace DialogCompleteCallBackLib
{
	// The documents the platform can show; 2 is what the options screen's inquiry button passes.
	public enum DialogType
	{
		kLegalTerms = 0,
		kContact = 2,
	}

	public delegate void onDismiss();
}
