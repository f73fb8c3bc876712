/*
 * Walks through creating a concert: a door task, a popup, two steps on the concert screens and a
 * closing popup, all under one title. After the first step starts, the door is outlined and the
 * camera moved to it.
 */
using UnityEngine;

public class TutorialStateCrearConcierto : TutorialState
{
	public override void Init()
	{
		base.Init();
		// The first step's text is already localized, with the amount placeholder filled from the
		// subscriber requirement in balance data and formatted short; the other steps pass keys.
		string text = LocaleManager.getLiteral("narrativa_crear_concierto_1", "amount", LocaleManager.formatNumberShort(DAO.DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_IrCasa3.Value));
		TutorialTooltip tutorialTooltip = new TutorialTooltip(2, text, 1, NextStep);
		// Completed by the same ComePuerta1 event as the door-eating tutorial.
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.ComePuerta1, string.Empty, 10f, "narrativa_crear_concierto_reminder_1" + sufix));
		tutorialTooltip.AddTitle("narrativa_crear_concierto_titulo_1");
		steps.Add(tutorialTooltip);
		TutorialPopup tutorialPopup = new TutorialPopup(1, _literal: "narrativa_crear_concierto_2_1", _callback: NextStep);
		steps.Add(tutorialPopup);
		tutorialTooltip = new TutorialTooltip(2, "narrativa_crear_concierto_2_2", 1, NextStep);
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.CrearConciertoSiguiente, string.Empty, 10f, "narrativa_crear_concierto_reminder_2_2" + sufix));
		tutorialTooltip.AddTitle("narrativa_crear_concierto_titulo_1");
		steps.Add(tutorialTooltip);
		tutorialTooltip = new TutorialTooltip(2, "narrativa_crear_concierto_3", 1, NextStep);
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.CrearConciertoFin, string.Empty, 10f, "narrativa_crear_concierto_reminder_3" + sufix));
		tutorialTooltip.AddTitle("narrativa_crear_concierto_titulo_1");
		steps.Add(tutorialTooltip);
		tutorialPopup = new TutorialPopup(1, _literal: "narrativa_crear_concierto_4", _callback: NextStep);
		steps.Add(tutorialPopup);
		// The first step is a tooltip, so it activates ten Update calls after this call.
		NextStep();
		TDoor tDoor = (TDoor)Game.instance.tObjects.Find((TObject item) => item is TDoor);
		OutlineObject component = tDoor.GetComponent<OutlineObject>();
		component.SetTutorialOutline();
		Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(tDoor.trStart.position, -170f, false, 0.5f, 0.7f);
	}
}
