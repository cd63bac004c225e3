using UnityEngine;

public class FadeController : MonoBehaviour
{
	public bool isFadeIn;
	public bool isFadeOut;
	public bool Loading;
	public void SetZeroAlfa() { }
	public void ChangeSprite(int no) { }
}
