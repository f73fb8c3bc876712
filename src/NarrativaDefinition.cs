/*
 * Abstract base for a narrativa script that runs inside a Unity game. Subclasses decide when
 * numbered pasos start and initialize, react to game events delivered through the On… methods,
 * answer the CanAccess… checks that gate features, and supply the Requisite… numbers. Each
 * instance takes the engine's narrativa when it is built and sends paso-progress queries to it.
 */
using UnityEngine;

public abstract class NarrativaDefinition  {

	/// <summary>
	/// Set only in the constructor, so Engine.Get().narrativa must already exist before any
	/// subclass is created.
	/// </summary>
	protected Narrativa parent;
	
	public NarrativaDefinition()
	{
		parent = Engine.Get().narrativa;
	}


	/// <summary>
	/// Empty by default, so subclasses with no state of their own need not override it.
	/// </summary>
	public virtual void Reset() {}


	//----------------------------------

	public abstract void CheckEmpezarPaso(int pasoNum, bool extraSuccess = true, long extraNum = 0);
	public abstract void InitPaso(int pasoNum, bool extraSuccess = true, long extraNum = 0);
	public abstract bool IsVisualObjectiveActive(int objectiveNum);
    

	//----------
	// EVENTOS

	public abstract void OnLoadSceneEvent();
	public abstract void OnNewDayEvent();
	public abstract void OnChannelStatsUpdateEvent();
	public abstract void OnMoreThanOneCollaboratorEvent();
	public abstract void OnNewHourEvent();
	public abstract void OnAddMoneyEvent(float totalmoney);
	public abstract void OnEventNotGoingEvent(bool payed);
	public abstract void OnVideoEndEvent();
	public abstract void OnJoinedNetworkEvent();
	public abstract void OnFinEncargoEvent(bool success, long idFriend);
	public abstract void OnChangeExperienceEvent();
	public abstract void OnCanGoWorkEvent();
	public abstract void OnNewPCPurchasedEvent();
	public abstract void OnExamDoneEvent(bool pass, int mark);
	public abstract void OnConfigureMobileEvent(TechnologyDAO.EMobiles device);
	public abstract void OnChangeHouseEvent(int currentHouseNum);
	public abstract void OnNewInstrumentPurchasedEvent(InstrumentDAO.Instrument instrumentType);
	public abstract void OnNewUtensilioPurchasedEvent(UtensilioDAO.Utensilio utensilioType);
	public abstract void OnSocialMediaMyMessage();
	public abstract void OnSelfieMade();
	public abstract void OnTutorialCasa2InicioEnded();


	//----------
	// PERMISOS

	public abstract bool CanAccessEncargos();
	public abstract bool CanAccessTrabajo();
	public abstract bool CanAccessPresentations();
	public abstract bool CanAccessFerias();

	public abstract bool CanAccessBlackBerry();
	public abstract bool CanDiscountBlackBerry();
	public abstract bool CanAccessIPhone();
	public abstract bool CanDiscountIPhone();
    public abstract bool CanAccessSamsung();

	public abstract bool CanAccessNewPC();

	/// <summary>
	/// Takes the current house number so the answer can depend on which house is active.
	/// </summary>
	public abstract bool CanAccessChangeHouse(int numCurrentHouse);

    public abstract bool CanAccessWhenTutorial();

	/// <summary>
	/// Subclasses supply these numbers, and the base sets no range on them.
	/// </summary>
	public abstract int RequisiteSubs_EndCasa2();
	public abstract int RequisiteVideos_ColabCasa3();
	public abstract int RequisiteVideos_EndCasa3();
	public abstract int RequisiteMessagePublish_Casa2();
    public abstract int RequisiteSelfies_Casa4();


	//----------

	public bool IsPasoStarted(int paso)
	{
		// Progress is read from the shared parent rather than stored here, so every definition
		// sees the same paso state.
		return parent.IsPasoStarted(paso);
	}

	public bool IsPasoCompleted(int paso)
	{
		return parent.IsPasoCompleted(paso);
	}

}
