/*
 * Logs which animation clips trigger facial animations. On Awake it scans each clip in AnimList
 * for events whose function name contains PlayFaceAnimation, then appends the clip name and the
 * event's string parameter to two newline-separated texts, which are logged one after the other.
 * Line n of both texts belongs to the same event, so a clip with several such events appears
 * several times.
 */
using System.Collections.Generic;
using UnityEngine;

public class FacialParser : MonoBehaviour {
    public List<AnimationClip> AnimList;

    private string                  outputAnimationNames;
    private string                  outputFacialNames;

    private void Awake()
    {
        outputAnimationNames = string.Empty;
        outputFacialNames    = string.Empty;

        if ( AnimList != null && AnimList.Count > 0 )
        {
            foreach ( AnimationClip anim in AnimList )
            {
                AnimationEvent[] events = anim.events;
                if ( events != null && events.Length > 0 )
                {
                    foreach ( AnimationEvent eve in events )
                    {
                        if ( eve.functionName.Contains( "PlayFaceAnimation" ) )
                        {
                            outputAnimationNames = outputAnimationNames + anim.name + "\n";
                            outputFacialNames = outputFacialNames + eve.stringParameter + "\n";
                        }
                    }
                }
            }

            Debug.Log( outputAnimationNames );
            Debug.Log( outputFacialNames );
        }
    }

}
