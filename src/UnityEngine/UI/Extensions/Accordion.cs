namespace UnityEngine.UI.Extensions
{
	/// <summary>
	/// 	Add to a parent object of any number of AccordionElements
	/// 	Expects to have a VerticalLayoutGroup and a ContentSizeFitter attached that resize properly to content
	///  Heavily influenced by (and often duplicated from) the toggle group
	/// </summary>
	[RequireComponent(typeof(VerticalLayoutGroup))]
	[RequireComponent(typeof(UnityEngine.UI.ContentSizeFitter))]
	[RequireComponent(typeof(UnityEngine.UI.ToggleGroup))]
	[AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
	public class Accordion : MonoBehaviour
	{
		//this enum doesn't (and probably shouldn't) exist in Selectable so we roll our own for this component.  Based off of Unity.UI.Animation Transition
		public enum Transition { Instant, Tween }; //Selectable already has a "Transition" enum so we'll call ours something else

		/// <summary>
		/// The private serialized fields keep inspector values. The properties pass values through
		/// without checks.
		/// </summary>
		[SerializeField]
		private Transition m_Transition; //this is the enum variable

		public Transition transition //this is the proeprty to get/set it
		{
			get { return m_Transition; }
			set { m_Transition = value; }
		}

		[SerializeField]
		private float m_TransitionDuration = 0.3f; //the length of time that it takes to animate opening or closing

		/// <summary>
		/// Any value is stored as given, including zero or negative durations.
		/// </summary>
		public float transitionDuration //this is the property to get/set it
		{
			get { return m_TransitionDuration; }
			set { m_TransitionDuration = value; }
		}
	}
}
