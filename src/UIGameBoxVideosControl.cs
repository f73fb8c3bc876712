/*
 * Keeps the on-screen list of UIGameBoxVideo boxes in step with Engine's videoMaker list. On the
 * first Update after loading, it sorts the videos by Id and adds a box for each one in a
 * displayable stage. Every frame after that, it publishes Pending videos that are manual or marked
 * publish-asap and adds boxes for them. Boxes leave the list through RemoveVideoBox, which also
 * updates gamepad focus. Init, run at Start and on eventUIShouldInit, destroys all boxes and
 * clears has_loaded, so the next Update rebuilds the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGameBoxVideosControl : MonoBehaviour
{
	public GameObject originalBoxVideo;

	public Transform trContent;

	public List<UIGameBoxVideo> instances;

	/// <summary>
	/// New boxes are all placed at local y -18 and moved to the first sibling slot, so the newest
	/// box sits first.
	/// </summary>
	private float[] desiredYs = new float[1] { -18f };

	private const float distanceBetween = 250f;

	private bool has_loaded;

	private void Awake()
	{
		Game.eventUIShouldInit += Init;
		TutorialManager.OnTutorialLoaded += OnTutorialReady;
		TutorialManager.OnTutorialChange += OnTutorialChange;
	}

	private void Start()
	{
		Init();
	}

	/// <summary>
	/// Clearing has_loaded makes the next Update reload boxes from the engine's video list. The
	/// template object is hidden so it is never shown itself.
	/// </summary>
	private void Init()
	{
		has_loaded = false;
		if (instances != null)
		{
			for (int i = 0; i < instances.Count; i++)
			{
				UnityEngine.Object.Destroy(instances[i].gameObject);
			}
		}
		instances = new List<UIGameBoxVideo>();
		originalBoxVideo.SetActive(value: false);
	}

	/// <summary>
	/// Gamepad focus moves to this panel only when there is at least one box.
	/// </summary>
	public void Open()
	{
		if (instances.Count > 0)
		{
			GamepadGUIController.instance.StartPanel(base.gameObject);
		}
	}

	private void OnDestroy()
	{
		TutorialManager.OnTutorialLoaded -= OnTutorialReady;
		TutorialManager.OnTutorialChange -= OnTutorialChange;
		Game.eventUIShouldInit -= Init;
	}

	private void OnTutorialReady()
	{
		if (!Engine.Get().tutorial.IsCompleted<TutorialStateVideo>())
		{
		}
	}

	private void OnTutorialChange(TutorialState.EObjective objCompleted)
	{
		if (!Engine.Get().tutorial.IsCompleted<TutorialStateVideo>() && objCompleted == TutorialState.EObjective.Publicar)
		{
		}
	}

	public void AddVideo(VideoMaker video)
	{
		GameObject obj = UnityEngine.Object.Instantiate(originalBoxVideo);
		obj.transform.SetParent(trContent);
		obj.transform.localPosition = new Vector3(0f, desiredYs[0], 0f);
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
		obj.transform.SetAsFirstSibling();
		UIGameBoxVideo videoBox = obj.GetComponent<UIGameBoxVideo>();
		if (videoBox != null)
		{
			instances.Add(videoBox);
			videoBox.gameObject.SetActive(value: true);
			videoBox.SetData(video, this);
		}
	}

	/// <summary>
	/// When the last box goes, the gamepad panel is ended. Otherwise, if this panel has focus, it
	/// is reset so focus does not stay on the removed box.
	/// </summary>
	public void RemoveVideoBox(UIGameBoxVideo vb)
	{
		instances.Remove(vb);
		if (instances.Count <= 0)
		{
			GamepadGUIController.instance.EndPanel(base.gameObject);
		}
		else if (GamepadGUIController.instance.IsPanelActive(base.gameObject))
		{
			GamepadGUIController.instance.ResetPanel();
		}
	}

	private void Update()
	{
		if (Game.instance.loading)
		{
			return;
		}
		if (!has_loaded)
		{
			// Sorting by Id makes boxes load in creation order. Because each new box goes to the
			// first sibling slot, the highest Id ends up first.
			Engine.Get().videoMaker.Sort((VideoMaker x, VideoMaker y) => x.data.Id.CompareTo(y.data.Id));
			for (int i = 0; i < Engine.Get().videoMaker.Count; i++)
			{
				VideoMaker videoMaker = Engine.Get().videoMaker[i];
				// Skips videos before Rendering and those that are Pending, Finish, Reward or
				// WaitingNeeds. Pending ones are picked up by the loop below instead.
				if (videoMaker.status < VideoMaker.EState.Rendering || videoMaker.status == VideoMaker.EState.Pending || videoMaker.status == VideoMaker.EState.Finish || videoMaker.status == VideoMaker.EState.Reward || videoMaker.status == VideoMaker.EState.WaitingNeeds)
				{
					continue;
				}
				if (videoMaker.videoType == VideoMaker.VideoType.Vlog || videoMaker.videoType == VideoMaker.VideoType.Interview)
				{
					if (videoMaker.status >= VideoMaker.EState.Rendering)
					{
						AddVideo(videoMaker);
					}
				}
				else
				{
					AddVideo(videoMaker);
				}
			}
			has_loaded = true;
		}
		for (int j = 0; j < Engine.Get().videoMaker.Count; j++)
		{
			VideoMaker queuedVideo = Engine.Get().videoMaker[j];
			// A Pending video is published at once when it is not automatic or is flagged
			// publish-asap. finishPublish runs before AddVideo, so the box binds to the video
			// after its stage has changed.
			if (queuedVideo.status == VideoMaker.EState.Pending && (queuedVideo.data.Automatic == 0L || queuedVideo.data.Publish_asap == 1))
			{
				queuedVideo.finishPublish(Engine.Get().current_day);
				AddVideo(queuedVideo);
			}
		}
	}

	public void CleanDirtyVideos()
	{
		int index = 0;
		// The index advances only when a box is kept, because RemoveAt shifts the next box into
		// the current slot.
		while (index < instances.Count)
		{
			UIGameBoxVideo vbox = instances[index];
			if (Engine.Get().videoMaker.Find((VideoMaker v) => v.data.Id == vbox.video.data.Id) == null)
			{
				instances.RemoveAt(index);
				UnityEngine.Object.Destroy(vbox.gameObject);
			}
			else
			{
				index++;
			}
		}
	}

	/// <summary>
	/// Linear search by video Id. Returns null when no box shows that video.
	/// </summary>
	public UIGameBoxVideo FindBoxVideo(long id)
	{
		for (int i = 0; i < instances.Count; i++)
		{
			UIGameBoxVideo uIGameBoxVideo = instances[i];
			if (id == uIGameBoxVideo.video.data.Id)
			{
				return uIGameBoxVideo;
			}
		}
		return null;
	}
}
