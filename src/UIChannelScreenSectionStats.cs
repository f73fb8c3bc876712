/*
 * Shows a channel's audience leanings as four fill bars, plus a bar graph with one bar per video.
 * FillData runs at most once per game day unless force_update is set. It draws the views graph,
 * then folds five buckets of each audience trait from ChannelDAO into a fill between 0 and 1.
 * SelectStatsType picks views, subscribers, money or interest for the graph. The graph is built
 * from the channel's published videos, sorted by publish date.
 */
using System;
using System.Collections.Generic;
using DAO;
using UnityEngine;
using UnityEngine.UI;

public class UIChannelScreenSectionStats : UIChannelScreenSection
{
	public GameObject prefabGraphicBar;
	public Transform graphicContainer;

	public Image bar_humor;
	public Image bar_funny;
	public Image bar_old;
	public Image bar_female;
	
	private Channel channel;

	public long last_day_update=-1;

	public override void FillData(Channel _channel)
	{
		long cur_day= (long)Engine.Get().current_day;
		if(cur_day!=last_day_update || force_update)	{
			channel = _channel;
			
			SelectStatsType(0);
			
			float[] serious = new float[2];
			float[] funny = new float[2];
			float[] age = new float[2];
			float[] female = new float[2];
			
			// Bucket i counts (4-i)/4 toward the low end and i/4 toward the high end. So bucket 0
			// is fully low, bucket 4 fully high, and bucket 2 half each.
			for (int i = 0; i < 5; i++)
			{
				serious[0] += (float)ChannelDAO.getChannelSerious(channel,i) * (4-i) / 4;
				serious[1] += (float)ChannelDAO.getChannelSerious(channel,i) * i / 4 ;
				
				funny[0] += (float)ChannelDAO.getChannelKnow(channel,i) * (4-i) / 4;
				funny[1] += (float)ChannelDAO.getChannelKnow(channel,i) * i / 4 ;
				
				age[0] += (float)ChannelDAO.getChannelAge(channel,i) * (4-i) / 4;
				age[1] += (float)ChannelDAO.getChannelAge(channel,i) * i / 4 ;
				
				female[0] += (float)ChannelDAO.getChannelSex(channel,i) * (4-i) / 4;
				female[1] += (float)ChannelDAO.getChannelSex(channel,i) * i / 4 ;
			}
			
			// Fills start at the midpoint and stay there when a trait has no audience at all.
			bar_humor.fillAmount = 0.5f;
			bar_funny.fillAmount = 0.5f;
			bar_old.fillAmount = 0.5f;
			bar_female.fillAmount = 0.5f;
			
			// 0.5 + 0.5*(high-low)/(high+low) equals high/(high+low). With low 30 and high 10 the
			// bar sits at 0.25.
			if(serious[0] + serious[1] != 0){
				bar_humor.fillAmount += 0.5f * (serious[1]-serious[0]) / (serious[0] + serious[1]);
			}
			if(funny[0] + funny[1] != 0){
				bar_funny.fillAmount += 0.5f * (funny[1]-funny[0]) / (funny[0] + funny[1]);
			}
			if(age[0] + age[1] != 0){
				bar_old.fillAmount += 0.5f * (age[1]-age[0]) / (age[0] + age[1]);
			}
			if(female[0] + female[1] != 0){
				bar_female.fillAmount += 0.5f * (female[1]-female[0]) / (female[0] + female[1]);
			}
			
			force_update=false;
			last_day_update=cur_day;
		}
	}

	
	private void FillGraf (List<float> progress_values, Videos videos, int type)
	{
		DeleteChildren(graphicContainer);
		
		float max_value = 0;
		foreach (float val in progress_values)
		{
			if(val>max_value) max_value = val;
		}
		// The scale never drops below 10. Videos that all have 3 views draw at 3/10 of full height
		// rather than full height.
		if(max_value<10) max_value = 10;
		
		// Views and subscribers share page type 1, money maps to 2, interest to 3, and any other
		// type to 0.
		int page_type = 0;
		if(type==0){
			page_type = 1;
		}else if(type==1){
			page_type = 1;
		}else if(type==2){
			page_type = 2;
		}else if(type==3){
			page_type = 3;
		}
		
		
		for (int i = 0; i < progress_values.Count; i++)
		{			
			GameObject bar_object = Instantiate(prefabGraphicBar);				
			UIGraphicBar bar = bar_object.GetComponent<UIGraphicBar>();
			// videos[i] matches progress_values[i] because both come from the same sorted
			// sequence.
			bar.FillBar(progress_values[i],max_value,videos[i],page_type);
			
			// SetParent keeps the world position here, so local rotation, scale and position are
			// reset afterwards.
			bar_object.transform.SetParent(graphicContainer);
			bar_object.gameObject.SetActive(true);
			bar_object.transform.localRotation = Quaternion.identity;
			bar_object.transform.localScale = Vector3.one;
			bar_object.transform.localPosition = Vector3.zero;
		}
	}
	
	private void DeleteChildren(Transform t)
	{
		List<GameObject> children = new List<GameObject>();
		foreach (Transform child in t)
		{
			// A child named DetailBottom survives every rebuild. Destroy only takes effect at the
			// end of the frame.
			if(child.name!="DetailBottom")
				children.Add(child.gameObject);
		}
		
		children.ForEach(child => { if(child.activeSelf)Destroy(child); });
	}

	public void SelectStatsType(int type)
	{
		SelectStatsTypeVideo(type);
	}
	

	private void SelectStatsTypeVideo(int type)
	{
		Videos videos = new Videos();
		videos.FillData(o => { return (o.Id_channel == channel.Id && o.Publish_date>0); }, (p1, p2) => { int d=p1.Publish_date.CompareTo(p2.Publish_date); return d; });
		List<float> progress_values = new List<float>();
		foreach (Video video in videos)
		{
			// A type outside 0 to 3 adds no values, which leaves the graph empty.
			if(type==0){
				progress_values.Add(video.Views);
			}else if(type==1){
				progress_values.Add(video.Subscribers);
			}else if(type==2){
				progress_values.Add(video.Money);
			}else if(type==3){
				progress_values.Add(video.Interest);
			}
		}
		FillGraf(progress_values,videos, type);
	}


	
}
