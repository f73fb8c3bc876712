/*
 * Runs one tutorial as an ordered list of steps. Subclass Init calls base Init, appends steps
 * whose callback is NextStep, then calls NextStep to show the first. Game code reports progress
 * through CompleteObjective, Update drives the hint countdown and the deferred activation, and
 * stepping past the last step calls OnCompleted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialState
{
	public enum EObjective
	{
		None = 0,
		RotaCamara = 1,
		HazZoom = 2,
		DesplazaCamara = 3,
		MuevePersonaje = 4,
		Dormir = 5,
		AbreTienda = 6,
		AbreAmazingon = 7,
		JuegoEnCarrito = 8,
		ConfirmaCompra = 9,
		Estanteria = 10,
		EscogeJuego = 11,
		Creatividad = 12,
		Bombillas = 13,
		MiniJuego = 14,
		ArrastraClip1 = 15,
		Arrastraclip2 = 16,
		CombinaClips = 17,
		GastaBombillas = 18,
		Publicar = 19,
		AbreNevera = 20,
		ComeSandwich = 21,
		RedSocial = 22,
		CierraRedSocial = 23,
		Estudiar = 24,
		End = 25,
		CierraTienda = 26,
		Dormir2 = 27,
		Estudiar2 = 28,
		ComePuerta1 = 29,
		ComePuerta2 = 30,
		Reparar = 31,
		Reparar2 = 32,
		DecoracionSelecionar = 33,
		AbrirMobil = 34,
		PerfilAmigo = 35,
		ChatMobil = 36,
		FinChat = 37,
		MejorarPC = 38,
		Trabajar = 39,
		AbreFiestas = 40,
		ComprarEvento = 41,
		AbreHouse = 42,
		AbreTiendaComida = 43,
		AbreMuro = 44,
		AbreSelfie = 45,
		SenyalarArmario = 46,
		CambiarRopa = 47,
		RopaSelecionar = 48,
		Reparar3 = 49,
		Editar = 50,
		SeleccionarColaborador = 51,
		CierraSelfie = 52,
		CrearConciertoSiguiente = 53,
		CrearConciertoFin = 54,
		AbreCrearReceta = 55,
		RecetaEligeGastronomia = 56,
		RecetaEligeIngredientes = 57,
		RecetaGuardaNueva = 58,
		CalendarioSeleccionar = 59,
		AbreEvento = 60,
		CerraraMobil = 61
	}

	public List<TutorialStep> steps;

	/// <summary>
	/// Starts at -1 so the first NextStep lands on index 0.
	/// </summary>
	public int actualStepNum = -1;

	public TutorialStep actualStep;

	private TutorialManager tutorialManager;

	private float timeCount;

	/// <summary>
	/// Seconds until the current step's hint; reaching zero shows it once, and it stays off until
	/// reset.
	/// </summary>
	private float hintTimeLeft = -1f;

	private int newStatePending;

	protected string sufix;

	public virtual void Init()
	{
		tutorialManager = Engine.Get().tutorial;
		steps = new List<TutorialStep>();
		sufix = "_mobile";
	}

	public virtual void Update()
	{
		// Ticks about once a second of real time, so a hint time of 10 shows the hint after
		// roughly nine to ten seconds.
		if (timeCount + 1f < Time.realtimeSinceStartup)
		{
			if (hintTimeLeft > 0f)
			{
				hintTimeLeft -= 1f;
				if (hintTimeLeft <= 0f)
				{
					actualStep.ShowHint();
				}
			}
			timeCount = Time.realtimeSinceStartup;
		}
		// Counts Update calls, not time.
		if (newStatePending > 0)
		{
			newStatePending--;
			if (newStatePending <= 0)
			{
				ShowNextData();
			}
		}
	}

	public void NextStep()
	{
		actualStepNum++;
		// Fired with None on every advance, including the one that ends the tutorial.
		Engine.Get().tutorial.FireOnTutorialChange(EObjective.None);
		if (actualStepNum >= steps.Count)
		{
			OnCompleted();
		}
		else
		{
			actualStep = steps[actualStepNum];
			if (actualStep.miniObjectives.Count > 0)
			{
				// Steps with objectives wait ten Update calls before Activate.
				newStatePending = 10;
			}
			else
			{
				ShowNextData();
			}
			if (actualStep.miniObjectives.Count > 0)
			{
				IEnumerator enumerator = actualStep.miniObjectives.Values.GetEnumerator();
				enumerator.MoveNext();
				hintTimeLeft = ((TutorialObjective)enumerator.Current).hintTime;
			}
		}
	}

	private void ShowNextData()
	{
		actualStep.Activate();
	}

	public void CompleteObjective(EObjective id)
	{
		if (actualStep == null || actualStep.Complete(id))
		{
			return;
		}
		// An objective was met but the step is not finished, so the hint countdown restarts from
		// the first unfinished objective's hint time.
		foreach (TutorialObjective value in actualStep.miniObjectives.Values)
		{
			if (!value.completed)
			{
				hintTimeLeft = value.hintTime;
				break;
			}
		}
	}

	public virtual void OnCompleted()
	{
		tutorialManager.NextStep();
	}
}
