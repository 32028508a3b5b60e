/*
 * Subclass of UIInput that adds no members and overrides nothing.
 */
using UnityEngine;

public class UIInputSaved : UIInput
{
}
