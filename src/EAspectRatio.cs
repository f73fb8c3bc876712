/*
 * Enumerates three aspect ratios: 16:9, 16:10 and 4:3.
 */
using UnityEngine;

public enum EAspectRatio
{
  AR_16_9,  
  AR_16_10,
  AR_4_3
}
