/*
 * Controls the passive seat props and picks the anchor for a partner instrument.
 * InitializePassiveSeat always shows taburete, shows peana only for size 1, and returns
 * anchorMedium for size 1, anchorBig for size 2 and null for any other size. HidePassiveSeat hides
 * both props.
 */
using UnityEngine;

public class ObjectsLoaderMusic_PasiveSeat : MonoBehaviour
{
    public Transform actionPosition;

    public GameObject taburete;
    public GameObject peana;
    public Transform anchorMedium;
    public Transform anchorBig;

    //Camera
    public Transform cameraPositionSmallInstruments;
    public Transform cameraPositionBigInstruments;

    public Transform InitializePassiveSeat(DAO.Instrument_data inst)
    {
        Transform destiny = null;
        taburete.SetActive(true);
        peana.SetActive(false);

        if (inst.Instrument_size == 1)
        {
            peana.SetActive(true);
            destiny = anchorMedium;
        }
        else if(inst.Instrument_size == 2)
        {
            destiny = anchorBig;
        }

        return destiny;
    }

    public void HidePassiveSeat()
    {
        taburete.SetActive(false);
        peana.SetActive(false);
    }
}
