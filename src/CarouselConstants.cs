/*
 * Declares a serializable Unity event carrying two ints, and a component holding the enum of four
 * carousel layout kinds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

[Serializable]
public class CarouselEvent : UnityEvent<int, int>
{
}

public class CarouselConstants : MonoBehaviour 
{
 
	//Carousel Types
	public enum iCarouselType
	{
		iCarouselTypeLinear,
		iCarouselTypeScaledLinear,
		iCarouselTypeCoverFlow,
		iCarouselTypeScaledCoverFlow
	};
    
}
