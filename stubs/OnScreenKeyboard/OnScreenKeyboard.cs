// Stand-in for the third-party on-screen keyboard asset.
using UnityEngine;

public class OnScreenKeyboard : MonoBehaviour { }
