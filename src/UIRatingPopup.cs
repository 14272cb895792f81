/*
 * Only holds references to three tween-visible prompts: bribe, email and review.
 */
using UnityEngine;

public class UIRatingPopup : MonoBehaviour
{
	public TweenVisibleBase bribePrompt;
	public TweenVisibleBase emailPrompt;
	public TweenVisibleBase reviewPrompt;
}
