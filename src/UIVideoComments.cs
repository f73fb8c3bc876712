/*
 * Lists a video's comments. In calls FillData, which binds up to commentRows.Length comments to
 * the rows, hides unused rows and adjusts the youtuber's motivation by the share of good comments.
 * It then runs StartAnimations, which types in each row in turn and waits for its grow time plus
 * half a second, or until a skip input arrives. The close button appears only after every row has
 * played. Cancel input is subscribed in In and removed in OnDisable.
 */
using DAO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIVideoComments : UIGenericScreen {

    public Video video = null;
    public Text title;
    public UICommentBox[] commentRows;
    public GameObject buttonobject;
    public GameObject skipLeyenda;
    private bool skip = false;

    public override void OnDisable() {
        base.OnDisable();
        InputEventManager.OnCancel -= OnButtonClose;
    }

    protected override void FillData() {
        if ( Game.instance.loading ) return;

        title.text = video.Title;
        Video_comments comments = VideoComments.GetVideoComments ( video.Id );
        float positiveComments = 0;
        float negativeComments = 0;
        for (int i = 0; i < commentRows.Length; i++) {

            if ( comments.Count > i ) {
                DAO.Video_comment comment = comments[i];
                bool goodComment = comment.Karma > 0;
                if ( goodComment ) {
                    positiveComments++;
                } else {
                    negativeComments++;
                }
                commentRows[i].Init ( comment, video, null );
                commentRows[i].gameObject.SetActive ( true );
            } else {
                commentRows[i].gameObject.SetActive ( false );
            }
            // The close button stays hidden until StartAnimations finishes.
            buttonobject.SetActive(false);
        }

        // GOOD/BAD
        float rate = 0.5f;
        // Share of good comments among the bound rows; with no comments the rate stays 0.5. For
        // example, 4 good and 1 bad give 0.8, which is above 0.7, so motivation goes Good. A rate
        // from 0.3 to 0.7 changes nothing.
        if ( positiveComments + negativeComments > 0 ) {
            rate = positiveComments / (positiveComments + negativeComments);
        }

        if ( rate > 0.7f ) {
            Game.instance.GetEngine().youtuber.motivationAction ( YoutuberController.YoutuberMotivationLevels.Good );
        } else if ( rate < 0.3f ) {
            Game.instance.GetEngine().youtuber.motivationAction ( YoutuberController.YoutuberMotivationLevels.Bad );
        }

        skipLeyenda.SetActive(false);
        
        StartCoroutine ( StartAnimations() );
    }

    public IEnumerator StartAnimations() {
        // Skipping is offered only outside the tutorial, and the same check unsubscribes it
        // afterwards.
        if(!Engine.Get().tutorial.istutorialActive)
        {
            InputEventManager.OnSkip += OnSkip;
            skipLeyenda.SetActive(true);
        }

        for (int i = 0; i < commentRows.Length; i++) {
            
            // FireCommentAnimation sets the row's CommentGrowTime, so it must run before the wait
            // is computed: a 90-character comment waits 3.5 s.
            FireCommentAnimation ( commentRows[i] );
            float wait = commentRows[i].CommentGrowTime + 0.5f;
            yield return WaitForSecondsOrClick( wait );
            // After a skip, the shortened grow time finishes the row's text on the next frame.
            EndCommentAnimation ( commentRows[i] );
        }
        if(!Engine.Get().tutorial.istutorialActive)
        {
            InputEventManager.OnSkip-=OnSkip;
            skipLeyenda.SetActive(false);
        }
        buttonobject.SetActive(true);
    }

    public void FireCommentAnimation( UICommentBox comment ) {
        if(comment.animator != null)
            comment.animator.Play ( "ComentarioIn" );
        comment.StartTextAnimation ();
    }

    public void EndCommentAnimation( UICommentBox comment ) {
        if(comment.animator != null)
            comment.animator.Play ( "ComentarioShow" );
        comment.EndTextAnimation ();
    }

    private IEnumerator WaitForSecondsOrClick (float secondsToWait ) {
        var current = 0f;
        while ( true ) {
            current += Time.deltaTime;
            if ( current >= secondsToWait || skip) {
                break;
            }
            yield return null;
        }
        // Clearing the flag makes each skip input advance a single row.
        skip = false;
    }

    public void OnButtonClose() {
        // Returns without closing when GamepadGUIController.instance.InItem is true for this
        // object.
        if ( GamepadGUIController.instance != null && GamepadGUIController.instance.InItem ( this.gameObject ) ) return;
        Out();
    }

    private void OnSkip()
    {
        skip = true;
    }

    public override void In( delegate_InFinished callback = null ) {
        base.In ();
        FillData ();
        if ( callback != null ) {
            callback ();
        }
        // Subscribed after filling; OnDisable removes it.
        InputEventManager.OnCancel += OnButtonClose;
    }

    public override void Out( delegate_OutFinished callback = null ) {
        base.Out ();

        if ( callback != null ) {
            callback ();
        }
    }
}
