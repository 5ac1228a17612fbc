/*
 * Holds serialized references to two text-input components and an error block, which are wired in
 * the Unity inspector for the account login view.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace HOB.UI.Login.Components
{
	using SyroLio.UI;

	public class AccountComponent : MGComponent
	{
		[SerializeField]
		internal CustomEditTextComponent EmailPassword;
		
		[SerializeField]
		internal CustomEditTextComponent RepeatPassword;
		
		[SerializeField]
		internal global::Sources.HOB.UI.Login.Components.ErrorBlockComponent ErrorBlock;
	}
}
