// Stand-in for the embedded ad display component (the object an embedded ad is drawn on); it draws nothing.
using UnityEngine;

namespace RenreRia.EmbeddedAdvertising
{
	public class TallenorAdFadeDisplay : MonoBehaviour
	{
	}
}
