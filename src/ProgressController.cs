/*
 * Decides which shops, activities, video types and homes are unlocked. The inputs are the player's
 * main level, current house, owned mobiles, created channels, tutorial state and attended events.
 * It also shows popups on some level-ups. CheckProgressElement answers one element at a time.
 * Cinema and Disco read flags cached by CheckBDProgress, so they can only unlock after that method
 * has run. The MaxHome check also shows a warning once per house for each controller instance.
 */
using System;
using System.Collections.Generic;
using DAO;
using UnityEngine;
using Random = UnityEngine.Random;

public class ProgressController {
    /// <summary>
    /// VideoFirstImpresions has no case in CheckProgressElement, so it always reports locked.
    /// </summary>
    public enum ProgressElement {
        DecoShop,
        VideoFirstImpresions,
        InfoParty,
        NextHome,
        MaxHome,
        VideoReview,
        VideoTutorials,
        FoodShop,
        GamesShop,
        ConsolesShop,
        CookShop,
        MusicShop,
        ClothShop,
        TechShop,
        MobileMuro,
        MobileSelfie,
        MobileFollow,
        NewColaborator,
        VideoInterview,
        VideoTAGs,
        Vlog,
        Noctambulo,
        Hashtag,
        ActividadParaLaCaridad,
        ActividadConEstilo,
        ActividadReferralMarketing,
        ActividadAmistades,
        Disco,
        Cinema
    }

    /// <summary>
    /// Set once any cinema or disco event has been attended; after that, the matching query is
    /// skipped.
    /// </summary>
    private bool firstCinema;
    private bool firstDisco;
    /// <summary>
    /// Highest house index for which the max-level popup has been shown. The starting value -1 lets
    /// the first MaxHome hit in house 0 show it. It is not saved, so it resets with each new
    /// controller.
    /// </summary>
    private int popupAvisoNoMasXp_porSesion = -1;
    
    public ProgressController() {
    }

    /// <summary>
    /// Queries every event of each type and sets the flag when at least one has Assisted equal to
    /// 1. The flags only ever move from false to true.
    /// </summary>
    public void CheckBDProgress() {
        if (!firstCinema) {
            List<DAO.Event> eventList = EventDAO.GetAllEventsByType((int)DAO.Event.Event_type.CINE);
            int assisted = eventList.FindAll(o => o.Assisted == 1).Count;
            firstCinema = assisted > 0;
        }

        if (!firstDisco) {
            List<DAO.Event> eventList = EventDAO.GetAllEventsByType((int)DAO.Event.Event_type.DISCO);
            int assisted = eventList.FindAll(o => o.Assisted == 1).Count;
            firstDisco = assisted > 0;
        }
    }

    /// <summary>
    /// Returns false for any element without a case or whose condition fails; hasToBeUnlocked
    /// becomes true only inside a case.
    /// </summary>
    public bool CheckProgressElement(ProgressElement element) {
        bool hasToBeUnlocked = false;
        switch (element) {
            case ProgressElement.DecoShop:
                if (Game.instance.GetEngine().youtuber.mainLevel >= 4)
                    hasToBeUnlocked = true;
                break;
            // InfoParty and VideoTAGs never unlock here.
            case ProgressElement.InfoParty:
                break;
            case ProgressElement.VideoReview:
                    if(Game.instance.GetEngine().youtuber.mainLevel >= 9)
                        hasToBeUnlocked = true;
                break;
            case ProgressElement.VideoTutorials:
                if(Game.instance.GetEngine().youtuber.mainLevel >= 12)
                    hasToBeUnlocked = true;
                break;
            // Each house index has its own level threshold for the next house: 5, 10, 20, 30 and
            // 50 for houses 0 to 4. Example: level 12 unlocks in house 1 but not in house 2.
            // Houses above 4 never unlock.
            case ProgressElement.NextHome:
            if( (Game.instance.GetEngine().youtuber.mainLevel >=  5 &&  Game.instance.GetEngine().current_house == 0) ||
                (Game.instance.GetEngine().youtuber.mainLevel >= 10 &&  Game.instance.GetEngine().current_house == 1) ||
                (Game.instance.GetEngine().youtuber.mainLevel >= 20 &&  Game.instance.GetEngine().current_house == 2) ||
                (Game.instance.GetEngine().youtuber.mainLevel >= 30 &&  Game.instance.GetEngine().current_house == 3) ||
                (Game.instance.GetEngine().youtuber.mainLevel >= 50 &&  Game.instance.GetEngine().current_house == 4) )
                    hasToBeUnlocked = true;
                break;
            case ProgressElement.MaxHome:
            // MaxHome uses higher thresholds per house (8, 15, 25, 40 and 60) and also shows a
            // popup.
            if( (Game.instance.GetEngine().youtuber.mainLevel >=  8 &&  Game.instance.GetEngine().current_house == 0) ||
                (Game.instance.GetEngine().youtuber.mainLevel >= 15 &&  Game.instance.GetEngine().current_house == 1) ||
                (Game.instance.GetEngine().youtuber.mainLevel >= 25 &&  Game.instance.GetEngine().current_house == 2) ||
                (Game.instance.GetEngine().youtuber.mainLevel >= 40 &&  Game.instance.GetEngine().current_house == 3) ||
                (Game.instance.GetEngine().youtuber.mainLevel >= 60 &&  Game.instance.GetEngine().current_house == 4) ){
                hasToBeUnlocked = true;
                
                // Shown once per house. After it is shown in house 2, the stored value 2
                // suppresses it until the player is in house 3 or higher.
                if (popupAvisoNoMasXp_porSesion < Engine.Get().current_house) {
                    UIController.instance.ShowGenericPopupRival(LocaleManager.getLiteral("_title_max_lvl_house"), 
                        LocaleManager.getLiteral("_desc_max_lvl_house"), Narrativa.GetOldMeController(), null);
                    popupAvisoNoMasXp_porSesion = Engine.Get().current_house;
                }

                
            }
                    
                break;
            case ProgressElement.FoodShop:
                if(Game.instance.GetEngine().current_house > 0)
                    hasToBeUnlocked = true;
                
                break;
            case ProgressElement.MobileMuro:
            case ProgressElement.MobileSelfie:
            case ProgressElement.MobileFollow:
                // The best mobile is the first found among active mobiles, in the order Samsung,
                // Iphone, Blackberry, Nokia. With no active mobile it defaults to Nokia.
                TechnologyDAO.EMobiles highMobile = TechnologyDAO.EMobiles.Nokia;
                DAO.Technology_items activeMobiles = TechnologyDAO.GetActiveMobiles();
                if(activeMobiles.Find(mo => mo.Model_level == (int)TechnologyDAO.EMobiles.Samsung) != null)
                    highMobile = TechnologyDAO.EMobiles.Samsung;
                else if (activeMobiles.Find(mo => mo.Model_level == (int)TechnologyDAO.EMobiles.Iphone) != null)
                    highMobile = TechnologyDAO.EMobiles.Iphone;
                else if (activeMobiles.Find(mo => mo.Model_level == (int)TechnologyDAO.EMobiles.Blackberry) != null)
                    highMobile = TechnologyDAO.EMobiles.Blackberry;
                else if (activeMobiles.Find(mo => mo.Model_level == (int)TechnologyDAO.EMobiles.Nokia) != null)
                    highMobile = TechnologyDAO.EMobiles.Nokia;

                // Selfie needs an owned Samsung or Iphone as the best mobile. The wall and follow
                // features accept any owned best mobile other than Nokia.
                if (element == ProgressElement.MobileSelfie) {

                    if (highMobile == TechnologyDAO.EMobiles.Samsung || highMobile == TechnologyDAO.EMobiles.Iphone) {
                        if(TechnologyDAO.IsMobileOwned(highMobile))
                            hasToBeUnlocked = true;
                    }
                } else {
                    if ( highMobile != TechnologyDAO.EMobiles.Nokia){
                        if(TechnologyDAO.IsMobileOwned(highMobile))
                            hasToBeUnlocked = true;
                    }

                }
                
                break;
            case ProgressElement.NewColaborator:
                // Equivalent to the player count being below current_house minus 1. Example: house
                // 3 with one player gives 1 > 0 and unlocks, while two players give 1 > 1 and
                // fail. Houses 0 to 2 never unlock it while there is at least one player.
                if( Game.instance.GetEngine().current_house-2 > Game.instance.player.Length - 1 )
                    hasToBeUnlocked = true;
                break;
            case ProgressElement.ClothShop:
                // Unlocked once the Fiesta post-tutorial is finished or the player has moved past
                // house 0. It is also unlocked while the Fiesta tutorial is the active one.
                if(Engine.Get().tutorial.IsPostTutorialfinished(TutorialManager.PostTutorial.Fiesta) || Engine.Get().current_house > 0){
                    hasToBeUnlocked = true;
                }else{
                    if(Engine.Get().tutorial.istutorialActive && Engine.Get().tutorial.actualTutorial is TutorialStateFiesta)
                        hasToBeUnlocked = true;
                }
                break;
            case ProgressElement.TechShop:
                hasToBeUnlocked = true;
                break;
            case ProgressElement.GamesShop:
            case ProgressElement.ConsolesShop:
                // Shops tied to a channel type open once getChannel returns a channel of that
                // type.
                if (ChannelDAO.getChannel(ChannelDAO.ChannelType.Gaming) != null)
                    hasToBeUnlocked = true;
                break;
            case ProgressElement.MusicShop:
                if (ChannelDAO.getChannel(ChannelDAO.ChannelType.Music) != null)
                    hasToBeUnlocked = true;
                break;
            case ProgressElement.CookShop:
                if ( ChannelDAO.getChannel(ChannelDAO.ChannelType.Cocina) != null)
                    hasToBeUnlocked = true;
                break;
            // The activity and video cases from here onward unlock by main level alone, with
            // thresholds from 2 up to 26.
            case ProgressElement.ActividadAmistades:

                        if(Game.instance.GetEngine().youtuber.mainLevel >= 2)
                            hasToBeUnlocked = true;
             break;  
             
            case ProgressElement.ActividadParaLaCaridad:
            if(Game.instance.GetEngine().youtuber.mainLevel >= 4)
                hasToBeUnlocked = true;
             break;   
            case ProgressElement.Vlog:
                if(Game.instance.GetEngine().youtuber.mainLevel >= 6)
                    hasToBeUnlocked = true;
             break;      
            case ProgressElement.Noctambulo:
                    if(Game.instance.GetEngine().youtuber.mainLevel >= 8)
                        hasToBeUnlocked = true;
             break;   
            case ProgressElement.Hashtag:
            if(Game.instance.GetEngine().youtuber.mainLevel >= 10)
                hasToBeUnlocked = true;
             break;  
            case ProgressElement.VideoInterview:
            if(Game.instance.GetEngine().youtuber.mainLevel >= 14)
                hasToBeUnlocked = true;
            break;      
            case ProgressElement.ActividadConEstilo:
            if(Game.instance.GetEngine().youtuber.mainLevel >= 18)
                hasToBeUnlocked = true;
             break;   
             
            case ProgressElement.VideoTAGs:
                hasToBeUnlocked = false;
             break;   
             
            case ProgressElement.ActividadReferralMarketing:
             if(Game.instance.GetEngine().youtuber.mainLevel >= 26)
                    hasToBeUnlocked = true;
             break;  
            // These rely on flags cached by CheckBDProgress.
            case ProgressElement.Cinema:
                hasToBeUnlocked = firstCinema;
                break;
            case ProgressElement.Disco:
                hasToBeUnlocked = firstDisco;
                break;
        }

        return hasToBeUnlocked;
    }

    /// <summary>
    /// Noctambulo gives 20; every other element gives 0.
    /// </summary>
    public int GetProgressValue(ProgressElement element) {
        if (element == ProgressElement.Noctambulo)
            return 20;
        
        return 0;
    }

    /// <summary>
    /// Runs level-up side effects for the given level: popups at 2, 3, 6, 12 and 14, and the
    /// decoration post-tutorial at 4. Other levels do nothing. Levels 4, 6, 12 and 14 match unlock
    /// thresholds in CheckProgressElement.
    /// </summary>
    public void ShowProgress(int lvl) {
        if (lvl == 2) {
            UIController.instance.ShowGenericPopupRival(
                LocaleManager.getLiteral("_nuevo_nivel_title"),
                LocaleManager.getLiteral("tutorial_cambio_nivel"),
                Narrativa.GetOldMeController(), null);
        }
        
        if (lvl == 3) {
            UIController.instance.ShowGenericPopupRival(
                LocaleManager.getLiteral("_nuevo_nivel_title"),
                LocaleManager.getLiteral("tutorial_nuevo_talento"),
                Narrativa.GetOldMeController(), null);
        }
        
        if (lvl == 4) {
            Engine.Get().tutorial.StartPostTutorial(TutorialManager.PostTutorial.Decoracion);
        }

        if (lvl == 6) {
            UIController.instance.ShowGenericPopupRival(
                LocaleManager.getLiteral("_title_new_video_vlog"),
                LocaleManager.getLiteral("_desc_new_video_vlog"),
                Narrativa.GetOldMeController(), null);
        }
        if (lvl == 12) {
            UIController.instance.ShowGenericPopupRival(
                LocaleManager.getLiteral("_title_new_talent_lazy"),
                LocaleManager.getLiteral("_desc_new_talent_lazy"),
                Narrativa.GetOldMeController(), null);
        }
        if (lvl == 14) {
            UIController.instance.ShowGenericPopupRival(
                LocaleManager.getLiteral("_title_new_video_interview"),
                LocaleManager.getLiteral("_desc_new_video_interview"),
                Narrativa.GetOldMeController(), null);
        }
    }
    

}
