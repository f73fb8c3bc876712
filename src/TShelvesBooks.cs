/*
 * Lends the shelf's book prop to a player and handles course, study and exam-info menu actions.
 * Start records the world pose of the book and of its first child. RestoreBook uses those poses to
 * put both back after SetBookToPlayer has reparented them onto the player's book bone. A click
 * builds entries from collaborator coursing state, the selected youtuber's course, the current
 * house and exam data. The choice either opens a screen or queues or resumes an order.
 */
using System.Collections.Generic;
using UnityEngine;

public class TShelvesBooks : TActionObject
{
	public Transform book;

	/// <summary>
	/// First child of book, cached so it can be reparented separately from book.
	/// </summary>
	private GameObject book_l;

	/// <summary>
	/// World-space poses captured in Start; the pair ending in 2 belongs to book_l.
	/// </summary>
	private Vector3 originalBookPos2;

	private Quaternion originalBookRot2;

	private Vector3 originalBookPos;

	private Quaternion originalBookRot;

	private List<string> actions;

	public override void Start()
	{
		base.Start();
		originalBookPos = book.position;
		originalBookRot = book.rotation;
		originalBookPos2 = book.GetChild(0).position;
		originalBookRot2 = book.GetChild(0).rotation;
		book_l = book.GetChild(0).gameObject;
		literalName = LocaleManager.getLiteral("bookshelf");
	}

	public void SetBookToPlayer(PlayerStateManager m)
	{
		// Both pieces snap to the player's bookBone and that bone's first child with a zeroed
		// local pose; book_l must already be cached by Start.
		book.SetParent(m.gameObject.GetComponent<PlayerCustomizer>().smc.root.GetComponent<BipedBones>().bookBone);
		book_l.transform.SetParent(m.gameObject.GetComponent<PlayerCustomizer>().smc.root.GetComponent<BipedBones>().bookBone.GetChild(0));
		book.localPosition = Vector3.zero;
		book.localRotation = Quaternion.identity;
		book_l.transform.localPosition = Vector3.zero;
		book_l.transform.localRotation = Quaternion.identity;
	}

	public void RestoreBook()
	{
		// Detaches to world space, restores the recorded poses, and puts book_l back under book.
		book.SetParent(null);
		book.position = originalBookPos;
		book.rotation = originalBookRot;
		book_l.transform.SetParent(book);
		book_l.transform.position = originalBookPos2;
		book_l.transform.rotation = originalBookRot2;
	}

	public override void ClickedObject(Vector3 world)
	{
		if (!Engine.Get().IsSelectedYoutuberInteractable())
		{
			return;
		}
		base.ClickedObject(world);
		if (!canDoClick)
		{
			return;
		}
		List<UICircularMenu.MenuData> list = new List<UICircularMenu.MenuData>();
		List<YoutuberController> collaboratorList = Engine.Get().collaborators.Get();
		// If any collaborator is already coursing, no course entry is offered at all.
		bool anyCoursing = collaboratorList.Find(delegate(YoutuberController yc)
		{
			return yc.action == YoutuberController.YoutuberAction.Coursing;
		}) != null;
		if (!anyCoursing)
		{
			if (!Engine.Get().courses.IsCourseActive(Engine.Get().youtuberSelected))
			{
				// The third MenuData argument is false while a party is on, inside or outside.
				list.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("start_course"), 0, !Game.instance.isParty && !Game.instance.isPartyOutside));
			}
			else
			{
				list.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("continue_course"), 1));
			}
		}
		// Study and exam info are offered only in house 0.
		if (Game.instance.GetEngine().current_house == 0 && ExamDAO.CanStudy(Game.instance.GetEngine().current_day))
		{
			list.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("OA_Study"), 2, true));
		}
		if (Engine.Get().current_house == 0 && ExamDAO.GetNext() != null)
		{
			list.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_info_examen_title"), 3, true));
		}
		UISpawner.CreateMenu(world, list.ToArray(), OnActionClicked, this);
	}

	private void OnActionClicked(int index)
	{
		NotClickedObject();
		if (index == -1)
		{
			return;
		}
		switch (index)
		{
		case 0:
		case 1:
			if (index == 0)
			{
				// Starting a course is refused with a thought notification when the selected
				// youtuber already has one active.
				if (Engine.Get().courses.GetIsCourseActive(Engine.Get().youtuberSelected))
				{
					UINotification.Data data = new UINotification.Data(UINotification.EType.YOUTUBER_THOUGHT);
					data.des = LocaleManager.getLiteral("_already_coursing_desc");
					UIController.instance.uiNotificationsManager.EnqueueNotification(data, Engine.Get().GetSelectedYoutuber());
				}
				else
				{
					Engine.Get().courses.youtuberCourse = 0;
					UIController.instance.ShowScreen(UIController.EPopup.Courses);
				}
				break;
			}
			Engine.Get().courses.youtuberCourse = 0;
			DAO.Course_states course_statesDAO = Engine.Get().courses.course_statesDAO;
			// Continuing takes its course type from the first course-state record.
			DAO.Course course = Engine.Get().courses.GetCourse((Courses.CourseType)(int)course_statesDAO[0].Course_type);
			Game.instance.GetEngine().youtuber.SetFutureCourse(course);
			// An existing OA_Course order is resumed by id instead of a second one being queued.
			OrderQueue orderQueue = Game.instance.GetSelectedPlayerStateManager().actionQueue.Find(delegate(OrderQueue o)
			{
				return o.order == EOrderActions.OA_Course;
			});
			if (orderQueue != null)
			{
				Game.instance.GetSelectedPlayerStateManager().ResumAction(orderQueue.id);
			}
			else
			{
				// A new order targets the first shelf not in use, which need not be this one.
				Game.instance.GetSelectedPlayerStateManager().EnqueueAction(new OrderQueue(EOrderActions.OA_Course, Game.instance.GetSelectedPlayerStateManager(), Game.instance.tObjects.Find(delegate(TObject o)
				{
					return !o.isBeingUsed && o is TShelvesBooks;
				})));
			}
			break;
		case 2:
		{
			// The order names the selected player but is queued on player[0].
			OrderQueue orderQueue2 = new OrderQueue(EOrderActions.OA_Study, Game.instance.GetSelectedPlayerStateManager(), this);
			Game.instance.player[0].EnqueueAction(orderQueue2);
			// The outline is cleared on the first shelf in tObjects, not necessarily this one.
			TShelvesBooks firstShelves = (TShelvesBooks)Game.instance.tObjects.Find((TObject item) => item is TShelvesBooks);
			OutlineObject shelfOutline = firstShelves.GetComponent<OutlineObject>();
			shelfOutline.DisableTutorialOutline();
			break;
		}
		case 3:
			UIController.instance.ShowScreen(UIController.EPopup.ExamPreview);
			break;
		}
	}
}
