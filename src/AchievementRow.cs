/*
 * Displays one achievement entry. Awake finds the child icon, the name and title texts and the
 * progress bar, and zeroes the bar. Start then calls Refresh, which copies the public fields into
 * those views. Set the fields before Start, or call Refresh again after changing them.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DinoRunner;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;
using Object = UnityEngine.Object;
using Slider = UnityEngine.UI.Slider;

public class AchievementRow : MonoBehaviour {
  public string title;
  public string name;
  public Category category;
  public float progress;
  public int rank = 0;

  public BoneMedal[] medal;
  public Achievement original;

  public List<Achievement> achList;
  public int originalAchievIndex = 0;

  public Sprite[] icons;

  public Sprite actualSprite;

  SpriteRenderer icon;

  Text nameObj;
  BarScript bar;
  Text titleObj;

  void Awake()
  {
	  this.icon = transform.FindChild("icon").gameObject.GetComponent<SpriteRenderer>();

      GameObject canvas = transform.FindChild("name_canvas").gameObject;
      this.nameObj = canvas.transform.FindChild("name").gameObject.GetComponent<Text>();
      this.titleObj = canvas.transform.FindChild("TITLE").gameObject.GetComponent<Text>();
      
	  this.bar = transform.FindChild("bar").gameObject.GetComponent<BarScript>();
      bar.CurrentValue = 0;
  }
	 
 

  void Start()
  {
    Refresh();
  }
  


  public void Refresh()
  {
    // Marks medals 0 to rank-1 as scored and never clears any; e.g. rank 2 marks medal[0] and
    // medal[1]. rank must not exceed medal.Length.
    for (int i = 0; i < rank; i++)
    {
      medal[i].scored = true;
    }

    // The category's numeric value indexes icons, so icons needs one sprite per category value, in
    // enum order.
    actualSprite = icons[(int)category];
    icon.sprite = actualSprite;
    nameObj.text = name;
    titleObj.text = title;
    bar.CurrentValue = progress;
  }

}
