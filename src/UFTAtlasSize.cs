/*
 * Power-of-two atlas sizes from 128 to 4096; casting a member to int gives that number.
 */
using UnityEngine;


public enum UFTAtlasSize
{
    _128 = 128,
    _256 = 256,
    _512 = 512,
    _1024 = 1024,
    _2048 = 2048,
    _4096 = 4096
}
