using UnityEngine;

/// <summary>
/// Audience seat; the dancer spawned on it reads the concert quality set here.
/// </summary>
public class ConciertoPublicoSpot : MonoBehaviour {

    //True sitdown, false stand up
    public bool isSitDown;
    public Concierto.EConcertQuality concertQuality;
}
