/*
 * Shows one viewer comment on a video. Init fills the row from a Video_comment record,
 * StartTextAnimation types the text in over time, and EndTextAnimation speeds that up. Once the
 * text is fully shown, or at once through showInfoInstant, the row may reveal a button that
 * records a hint through ChannelDAO, depending on the channel type and the comment's Extra_info.
 * The button starts hidden, is enabled only when no matching hint exists yet, and is disabled once
 * clicked. Later methods read fields set in Init, so Init must run first.
 */
using DAO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICommentBox : MonoBehaviour {

    /// <summary>
    /// Kind of hint passed to ChannelDAO: Item for instrument or utensil matches, and Video for
    /// hints keyed on the comment's Extra_info enum value and karma.
    /// </summary>
    public enum CommentHintType {
        Item,
        Video
    }

    public Image thumb;
    public Sprite good;
    public Sprite bad;
    public Image avatar;
    public Text comment;
    public Text nameText;
    public Image background;
    public Button anotarButton;
    public Text hoverText;
    public Color backgroundInterestColor;
    public Color backgroundBaseColor;

    /// <summary>
    /// Seconds needed to reveal the full text. StartTextAnimation replaces it with length/30, and
    /// UIVideoComments reads it to pace its rows.
    /// </summary>
    public float CommentGrowTime = 1.0f;

    public Animator animator;

    private YoutuberController youtuber;
    private string commentText;
    private string nameString;
    private bool isGood;
    private bool isInterest;
    private float startTime;
    private DAO.Video_comment videoComment;
    private DAO.Video video;
    private GameObject anotarComentarioPadInfo;

    public void Init( DAO.Video_comment _videoComment, DAO.Video _video, GameObject _anotarComentarioPadInfo ) {
        anotarComentarioPadInfo = _anotarComentarioPadInfo;
        videoComment = _videoComment;
        video = _video;
        // Karma of zero or below counts as a bad comment and gets the bad thumb sprite.
        isGood = videoComment.Karma > 0;
        youtuber = YoutuberDAO.GetYoutuberController( (int) videoComment.Id_user );
        // Localises the comment key, filling param1 to param3 from the record.
        commentText = LocaleManager.getLiteral( videoComment.Comment, 
                                                new Dictionary<string, string>() {
                                                                                    {"param1", videoComment.Param1},
                                                                                    {"param2", videoComment.Param2},
                                                                                    {"param3", videoComment.Param3}
                                                                                } );
        nameString = youtuber.name;
        isInterest = videoComment.Is_interest == 1;
        // The text stays empty until the animation or showInfoInstant fills it.
        comment.text = string.Empty;

        thumb.sprite = isGood ? good : bad;

        // The callback checks both avatar and the sprite before assigning, so a missing image
        // leaves the current avatar in place.
        Game.instance.youtubeGen.GetPhoto(youtuber, (Sprite s, UnityEngine.Object d) => {
            if(avatar != null && s != null)
                avatar.sprite = s;
        }, null);

        animator = GetComponent<Animator>();

        // Interest comments get the highlight color; showAnotarButton later drops it back to the
        // base color if the button ends up unavailable.
        if ( isInterest ) {
            background.color = backgroundInterestColor;
        } else {
            background.color = backgroundBaseColor;
        }

        // The button stays hidden until the text is fully shown.
        anotarButton.gameObject.SetActive ( false );
    }

    /// <summary>
    /// Skips the typing: plays the shown state, sets the full text and name, and evaluates the
    /// button straight away.
    /// </summary>
    public void showInfoInstant() {
        animator.Play ( "ComentarioShow" );
        comment.text = commentText;
        nameText.text = nameString;
        thumb.sprite = isGood ? good : bad;
        thumb.gameObject.SetActive ( true );
        showAnotarButton();
    }

    public void StartTextAnimation() {
        startTime = Time.timeSinceLevelLoad;
        if ( commentText != null ) {
            // Reveals about 30 characters per second, so a 90-character comment gets 3 seconds.
            // The coroutine is started only while the object is active, because Unity does not run
            // coroutines on inactive objects.
            CommentGrowTime = commentText.Length / 30f;
            if ( gameObject.activeSelf ) {
                StartCoroutine ( StartTextAnimation2() );
            }
        } else {
            CommentGrowTime = 0;
        }
    }

    public void EndTextAnimation() {
        // Elapsed time is measured from the original start, so a grow time of 0.1 makes the
        // running coroutine show the full text on its next frame once more than 0.1 s has passed.
        CommentGrowTime = 0.1f;
    }

    /// <summary>
    /// Each frame shows ceil(length * elapsed / grow time) characters, capped at the full length:
    /// with 90 characters, 3 s and 1.5 s elapsed, it shows 45. Elapsed is read after the text is
    /// updated, so the first frame shows nothing. When the whole text is shown, the button is
    /// evaluated.
    /// </summary>
    IEnumerator StartTextAnimation2() {
        float passedtime = 0;
        int length = 0;
        while ( length < commentText.Length ) {            
            length = Mathf.CeilToInt ( commentText.Length * passedtime / CommentGrowTime );
            length = Mathf.Clamp ( length, 0, length );
            comment.text = commentText.Substring ( 0, Mathf.Min ( commentText.Length, length ) );
            passedtime = Time.timeSinceLevelLoad - startTime;

            yield return null;
        }

        showAnotarButton();
    }

    /// <summary>
    /// Runs the music or cooking check for those channels, then the video-type check for every
    /// channel. The video-type check runs last, so when it applies, its tip text and interactable
    /// state replace the earlier ones.
    /// </summary>
    private void showAnotarButton() {
        if ( Engine.GetChannelType() == ChannelDAO.ChannelType.Music ) {
            showAnotarMusic();
        } else if ( Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina ) {
            showAnotarCocina();
        }

        showAnotarVideo();

        // The interest highlight stays only while the button is visible and usable.
        if ( !anotarButton.interactable || !anotarButton.gameObject.activeSelf ) {
            background.color = backgroundBaseColor;
        }
    }

    private void showAnotarMusic() {
        // Instrument/genre comments show the button, but it is disabled when a hint for the
        // instrument from Extra_id2 and the value in Extra_id3 is already stored.
        if ( videoComment.Extra_info == VideoComments.CommentExtraInfoType.InstrumentGenreAdecuation.ToString() ) {
            hoverText.text = LocaleManager.getLiteral ( "_tip_anotar_comentario_adecuacion" );
            anotarButton.gameObject.SetActive ( true );
            anotarButton.interactable = true;
            DAO.Instrument_data instrument = InstrumentDAO.GetInstrument ( video.Extra_id2 );
            // An unknown instrument leaves the button enabled.
            if ( instrument == null ) {
                return;
            }
            if ( ChannelDAO.existsHint ( (int) instrument.Id,
                                         (int) video.Extra_id3, 
                                         CommentHintType.Item ) ) {
                anotarButton.interactable = false;
            }
        }
    }

    private void showAnotarCocina() {
        // -1 marks comments that are not about a utensil. Otherwise this holds the utensil id from
        // Extra_id2 or Extra_id3, depending on which utensil the comment names.
        int utensilio = -1;
        if ( videoComment.Extra_info == VideoComments.CommentExtraInfoType.Utensilio1GastronomiaAdecuation.ToString() ) {
            utensilio = (int) video.Extra_id2;
        } else if ( videoComment.Extra_info == VideoComments.CommentExtraInfoType.Utensilio2GastronomiaAdecuation.ToString() ) {
            utensilio = (int) video.Extra_id3;
        }

        if ( utensilio != -1 ) {
            hoverText.text = LocaleManager.getLiteral ( "cook_tip_adecuation_utensilio" );
            anotarButton.gameObject.SetActive ( true );
            anotarButton.interactable = true;
            DAO.Cocina_utensilio_data utensilioData = UtensilioDAO.GetById ( utensilio );
            if ( utensilioData == null ) {
                return;
            }
            DAO.Cocina_receta receta = CocinaLibraryDAO.GetRecetaForID ( video.Extra_id );
            // Hints are keyed on the utensil's family and on the gastronomy of the recipe looked
            // up from Extra_id, so any utensil of the same family counts as already noted.
            if ( ChannelDAO.existsHint ( (int) utensilioData.Id_family,
                                         (int) receta.Id_gastronomia,
                                         CommentHintType.Item ) ) {
                anotarButton.interactable = false;
            }
        }
    }

    private void showAnotarVideo() {
        // Enum.Parse throws when Extra_info is not an enum name; the catch logs the error and
        // leaves the button as the earlier checks set it.
        try {
            VideoComments.CommentExtraInfoType extraInfoType =
                (VideoComments.CommentExtraInfoType) Enum.Parse ( typeof ( VideoComments.CommentExtraInfoType ),
                                                                  videoComment.Extra_info );
            // Only enum members with a value of 4 or more enable the video-type button, keyed on
            // that value and the comment's karma.
            if ( ((int) extraInfoType) >= 4 ) {
                hoverText.text = LocaleManager.getLiteral ( "_tip_anotar_adecuacion_tipo_video" );
                anotarButton.gameObject.SetActive ( true );
                anotarButton.interactable = true;
                if ( ChannelDAO.existsHint ( (int) extraInfoType, videoComment.Karma, CommentHintType.Video ) ) {
                    anotarButton.interactable = false;
                }
            }
        } catch ( Exception e ) {
            Debug.LogError ( e );
        }
    }

    /// <summary>
    /// The pad info panel shows only while the button can still be clicked.
    /// </summary>
    public void OnPointerEnter() {
        if (anotarButton.interactable)
            anotarComentarioPadInfo.SetActive(true);
        else
            anotarComentarioPadInfo.SetActive(false);
    }

    public void OnPointerExit() {
        anotarComentarioPadInfo.SetActive(false);
    }

    public void onClickAnotarButton() {
        // The button is disabled first so the hint is added once. Each branch stores the same key
        // that the matching show method checks.
        anotarButton.interactable = false;
        if ( videoComment.Extra_info == VideoComments.CommentExtraInfoType.InstrumentGenreAdecuation.ToString() ) {
            DAO.Instrument_data instrument = InstrumentDAO.GetInstrument ( video.Extra_id2 );
            if ( instrument == null ) {
                return;
            }
            ChannelDAO.addHint ( (int) instrument.Id,
                                         (int) video.Extra_id3,
                                         CommentHintType.Item );
        } else if ( videoComment.Extra_info == VideoComments.CommentExtraInfoType.Utensilio1GastronomiaAdecuation.ToString() ) {
            DAO.Cocina_receta receta = CocinaLibraryDAO.GetRecetaForID ( video.Extra_id );
            Cocina_utensilio_data utensilio = UtensilioDAO.GetById ( video.Extra_id2 );
            ChannelDAO.addHint ( (int) utensilio.Id_family,
                                 (int) receta.Id_gastronomia,
                                 CommentHintType.Item );
        } else if ( videoComment.Extra_info == VideoComments.CommentExtraInfoType.Utensilio2GastronomiaAdecuation.ToString() ) {
            Cocina_utensilio_data utensilio = UtensilioDAO.GetById ( video.Extra_id3 );
            DAO.Cocina_receta receta = CocinaLibraryDAO.GetRecetaForID ( video.Extra_id );
            ChannelDAO.addHint ( (int) utensilio.Id_family,
                                 (int) receta.Id_gastronomia,
                                 CommentHintType.Item );
        } else {
            try {
                VideoComments.CommentExtraInfoType extraInfoType =
                    (VideoComments.CommentExtraInfoType) Enum.Parse ( typeof ( VideoComments.CommentExtraInfoType ),
                                                                      videoComment.Extra_info );
                ChannelDAO.addHint ( (int) extraInfoType, videoComment.Karma, CommentHintType.Video );
            } catch ( Exception e ) {
                Debug.LogError ( e );
            }
        }
        // Drops the interest highlight and resets the gamepad panel, matching the state of a
        // comment that is already noted.
        background.color = backgroundBaseColor;
        GamepadGUIController.instance.ResetPanel ();
    }
}
