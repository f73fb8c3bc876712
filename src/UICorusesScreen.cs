/*
 * Lists the courses that can be started now and starts the chosen one. FillData destroys the
 * previous cards, keeps courses whose channel type is -1 or the current channel, trims cooking
 * courses according to whether a specific youtuber is being trained, and builds a card for each
 * course that is not yet owned, meets the level and has its prerequisite. The click delegate on
 * each card charges for the course unless it is already under way, then starts study either by
 * queuing an order for the selected player or, when courses.youtuberCourse is set, by directly
 * changing the matching player.
 */
using System;
using System.Collections.Generic;
using DAO;
using UnityEngine;

public class UICorusesScreen : UIGenericScreen, IScrollable
{
	/// <summary>
	/// One stat a course raises: num is the amount, and bgColor repeats the index of that stat's
	/// sprite in spriteAttributes.
	/// </summary>
	public class AttributeCourse
	{
		public Sprite sprite;

		public int num;

		public string hoverString;

		public int bgColor;

		public AttributeCourse(int n, Sprite _sprite, string _hover, int _bgColor)
		{
			sprite = _sprite;
			num = n;
			hoverString = _hover;
			bgColor = _bgColor;
		}
	}

	public UICourseItem origianlBoxItem;

	public Transform trContent;

	private List<UICourseItem> shownItems = new List<UICourseItem>();

	public Sprite[] spriteAttributes;

	/// <summary>
	/// Removes the cancel handler that In adds, so a hidden screen no longer reacts to cancel.
	/// </summary>
	public override void OnDisable()
	{
		base.OnDisable();
		InputEventManager.OnCancel -= OnButtonClose;
	}

	protected override void FillData()
	{
		if (Game.instance.loading)
		{
			return;
		}
		origianlBoxItem.gameObject.SetActive(value: false);
		foreach (UICourseItem shownItem in shownItems)
		{
			UnityEngine.Object.Destroy(shownItem.gameObject);
		}
		shownItems.Clear();
		List<Course> list = Engine.Get().courses.coursesDAO.FindAll((Course c) => c.Channel_type == -1 || c.Channel_type == (long)Engine.GetChannelType());
		if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
		{
			// A youtuberCourse of 0 means courses are for the selected youtuber; in that case the
			// recipe-making courses are dropped, and otherwise the gastronomy ones are.
			if (Engine.Get().courses.youtuberCourse == 0)
			{
				// Indexing backward keeps the unchecked elements in place when one is removed, and
				// each element is checked against the types only until it is removed.
				for (int i = list.Count - 1; i >= 0; i--)
				{
					if (list[i].Type == (long)Courses.CourseType.CrearReceta_bas)
					{
						list.Remove(list[i]);
					}
					else if (list[i].Type == (long)Courses.CourseType.CrearReceta_med)
					{
						list.Remove(list[i]);
					}
					else if (list[i].Type == (long)Courses.CourseType.CrearReceta_adv)
					{
						list.Remove(list[i]);
					}
				}
			}
			else
			{
				for (int i = list.Count - 1; i >= 0; i--)
				{
					if (list[i].Type == (long)Courses.CourseType.Gastronomia_Pastalovers)
					{
						list.Remove(list[i]);
					}
					else if (list[i].Type == (long)Courses.CourseType.Gastronomia_Healthies)
					{
						list.Remove(list[i]);
					}
					else if (list[i].Type == (long)Courses.CourseType.Gastronomia_PasionCupcake)
					{
						list.Remove(list[i]);
					}
					else if (list[i].Type == (long)Courses.CourseType.Gastronomia_Molecular)
					{
						list.Remove(list[i]);
					}
				}
			}
		}
		// A perk powerup of 0.25 gives a factor of 1.25, so a course priced 200 is shown at 250
		// and the money check compares against 250.
		float priceFactor = 1f + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices);
		foreach (Course theCourse in list)
		{
			// Ownership and progress are checked for the trained youtuber when one is set, and for
			// the selected youtuber otherwise.
			int youtuberId = ((Engine.Get().courses.youtuberCourse == 0) ? Engine.Get().youtuberSelected : Engine.Get().courses.youtuberCourse);
			// PC tech courses are left out whenever a specific youtuber is being trained.
			if (Engine.Get().courses.youtuberCourse != 0 && (theCourse.Type == (long)Courses.CourseType.TechPc_bas || theCourse.Type == (long)Courses.CourseType.TechPc_med || theCourse.Type == (long)Courses.CourseType.TechPc_adv))
			{
				Debug.Log("Continue for: " + Engine.Get().courses.youtuberCourse + " and type: " + theCourse.Type);
				continue;
			}
			bool purchased = false;
			// A course is offered only when it is not owned, its required level is at most the
			// engine youtuber's level, and its prerequisite is -1 or already owned.
			if (!Engine.Get().courses.HasCourse((Courses.CourseType)theCourse.Type, youtuberId) && theCourse.RequiredLevel <= Game.instance.GetEngine().youtuber.GetLevel() && (theCourse.Prerequisite == -1 || Engine.Get().courses.HasCourse((Courses.CourseType)theCourse.Prerequisite, youtuberId)))
			{
				Course_state cState = Game.instance.GetEngine().courses.GetCourseState((Courses.CourseType)theCourse.Type, youtuberId);
				// Progress above 0 on a course that is not done means it was already paid for, so
				// its card shows "purchased" instead of a price.
				purchased = cState != null && cState.Progress > 0f && cState.Done == 0;
				Courses.CourseType key = (Courses.CourseType)theCourse.Type;
				List<AttributeCourse> attributes = new List<AttributeCourse>();
				// Stats are added in a fixed order (script, acting, sound, editing, effects), and
				// any stat of 0 is left out.
				if (theCourse.Script != 0)
				{
					attributes.Add(new AttributeCourse((int)theCourse.Script, spriteAttributes[3], LocaleManager.getLiteral("video_property_scripting"), 3));
				}
				if (theCourse.Interpret != 0)
				{
					attributes.Add(new AttributeCourse((int)theCourse.Interpret, spriteAttributes[4], LocaleManager.getLiteral("video_property_acting"), 4));
				}
				if (theCourse.Audio != 0)
				{
					attributes.Add(new AttributeCourse((int)theCourse.Audio, spriteAttributes[0], LocaleManager.getLiteral("video_property_sound"), 0));
				}
				if (theCourse.Edition != 0)
				{
					attributes.Add(new AttributeCourse((int)theCourse.Edition, spriteAttributes[1], LocaleManager.getLiteral("video_property_editing"), 1));
				}
				if (theCourse.Effects != 0)
				{
					attributes.Add(new AttributeCourse((int)theCourse.Effects, spriteAttributes[2], LocaleManager.getLiteral("video_property_after_effects"), 2));
				}
				UICourseItem boxItem = GetBoxItem();
				// Title keys are 1-based, so course type 0 reads "curso_titulo_1". The seventh
				// argument tells whether the player's money covers the scaled price.
				boxItem.SetData(LocaleManager.getLiteral("curso_titulo_" + (theCourse.Type + 1)), (int)theCourse.Level_stars, (int)theCourse.Days, purchased ? LocaleManager.getLiteral("purchased") : LocaleManager.formatMoney((float)theCourse.Price * priceFactor), attributes.ToArray(), LocaleManager.getLiteral("_empezar_curso"), Game.instance.GetEngine().Money >= (float)theCourse.Price * priceFactor, (int)theCourse.Id, delegate(int id)
				{
					Course course = list.Find((Course c) => c.Id == id);
					Out();
					// Uses the state captured when the card was built, so a course already in
					// progress is not charged a second time.
					bool alreadyPaid = cState != null && cState.Progress > 0f && cState.Done == 0;
					if (!alreadyPaid)
					{
						Game.instance.GetEngine().PurchaseCourse(course);
					}
					if (Engine.Get().courses.youtuberCourse == 0)
					{
						Game.instance.GetEngine().youtuber.SetFutureCourse(course);
						// The study order targets the first TShelvesBooks object found in
						// Game.instance.tObjects.
						Game.instance.GetSelectedPlayerStateManager().EnqueueAction(new OrderQueue(EOrderActions.OA_Course, Game.instance.GetSelectedPlayerStateManager(), Game.instance.tObjects.Find((TObject o) => o is TShelvesBooks)));
					}
					else
					{
						// For a specific youtuber, the course is started at once, and the matching
						// player's order, wanted state and action are set directly instead of
						// being queued; only the first match is changed.
						foreach (PlayerStateManager playerStateManager in Game.instance.player)
						{
							if (playerStateManager.youtuberID == Engine.Get().courses.youtuberCourse)
							{
								playerStateManager.youtuber.SetFutureCourse(course);
								Engine.Get().courses.StartCourse(course);
								playerStateManager.currentOrderQueue = new OrderQueue(EOrderActions.OA_Course, playerStateManager, Game.instance.tObjects.Find((TObject o) => o is TShelvesBooks));
								playerStateManager.currentOrderQueue.wantedState = EPlayerStates.PS_Study;
								playerStateManager.currentAction = EPlayerActions.PA_Study;
								playerStateManager.youtuber.nextAction = YoutuberController.YoutuberAction.Coursing;
								break;
							}
						}
					}
				});
				boxItem.imageIcon.sprite = Engine.Get().courses.GetCourseIcon(key);
				shownItems.Add(boxItem);
			}
		}
	}

	public void OnButtonClose()
	{
		// Cancel is ignored while the tutorial is active, or while the gamepad controller reports
		// being inside an item of this screen.
		if ((GamepadGUIController.instance == null || !GamepadGUIController.instance.InItem(base.gameObject)) && !Engine.Get().tutorial.istutorialActive)
		{
			Out();
		}
	}

	public void ScrollDown()
	{
	}

	public void ScrollUp()
	{
	}

	public override void In(delegate_InFinished callback = null)
	{
		FillData();
		base.In();
		callback?.Invoke();
		InputEventManager.OnCancel += OnButtonClose;
	}

	public override void Out(delegate_OutFinished callback = null)
	{
		base.Out();
		callback?.Invoke();
	}

	private UICourseItem GetBoxItem()
	{
		GameObject itemObject = UnityEngine.Object.Instantiate(origianlBoxItem.gameObject, Vector3.zero, Quaternion.identity);
		itemObject.transform.SetParent(trContent);
		itemObject.transform.localPosition = Vector3.zero;
		itemObject.transform.localScale = Vector3.one;
		itemObject.SetActive(value: true);
		return itemObject.GetComponent<UICourseItem>();
	}
}
