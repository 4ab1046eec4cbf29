/*
 * Shows a skill's name, its param0 value and up to five requirement icons on NGUI labels and
 * sprites, and can hide them all again. Show first deactivates every sprite, then looks up the
 * skill by id and switches on one sprite per entry in the skill's needAtkList, plus both labels.
 * Hide deactivates all seven widgets. OnDestroy tears the assigned widgets down together with
 * their GameObjects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DeckSkillInfoViewController : MonoBehaviour
{
	/// <summary>
	/// Each field is null-checked first, so slots left unassigned in the inspector are skipped; the
	/// field is then cleared so it no longer refers to the destroyed object.
	/// </summary>
	private void OnDestroy()
	{
		if (this.label_atk != null)
		{
			UnityEngine.Object.Destroy(this.label_atk);
			UnityEngine.Object.Destroy(this.label_atk.gameObject);
			this.label_atk = null;
		}
		if (this.label_name != null)
		{
			UnityEngine.Object.Destroy(this.label_name);
			UnityEngine.Object.Destroy(this.label_name.gameObject);
			this.label_name = null;
		}
		if (this.sprite_1 != null)
		{
			UnityEngine.Object.Destroy(this.sprite_1);
			UnityEngine.Object.Destroy(this.sprite_1.gameObject);
			this.sprite_1 = null;
		}
		if (this.sprite_2 != null)
		{
			UnityEngine.Object.Destroy(this.sprite_2);
			UnityEngine.Object.Destroy(this.sprite_2.gameObject);
			this.sprite_2 = null;
		}
		if (this.sprite_3 != null)
		{
			UnityEngine.Object.Destroy(this.sprite_3);
			UnityEngine.Object.Destroy(this.sprite_3.gameObject);
			this.sprite_3 = null;
		}
		if (this.sprite_4 != null)
		{
			UnityEngine.Object.Destroy(this.sprite_4);
			UnityEngine.Object.Destroy(this.sprite_4.gameObject);
			this.sprite_4 = null;
		}
		if (this.sprite_5 != null)
		{
			UnityEngine.Object.Destroy(this.sprite_5);
			UnityEngine.Object.Destroy(this.sprite_5.gameObject);
			this.sprite_5 = null;
		}
	}

	/// <summary>
	/// Unlike OnDestroy, this does not check for null, so all seven fields must be assigned.
	/// </summary>
	public void Hide()
	{
		this.label_atk.gameObject.SetActive(false);
		this.label_name.gameObject.SetActive(false);
		this.sprite_1.gameObject.SetActive(false);
		this.sprite_2.gameObject.SetActive(false);
		this.sprite_3.gameObject.SetActive(false);
		this.sprite_4.gameObject.SetActive(false);
		this.sprite_5.gameObject.SetActive(false);
	}

	/// <summary>
	/// All sprites are hidden first so that icons from an earlier call don't linger: after a skill
	/// with four entries, showing one with two leaves slots three to five hidden.
	/// </summary>
	public void Show(string pid, int skill_id)
	{
		List<UISprite> list = new List<UISprite>();
		list.Add(this.sprite_1);
		list.Add(this.sprite_2);
		list.Add(this.sprite_3);
		list.Add(this.sprite_4);
		list.Add(this.sprite_5);
		int count = list.Count;
		for (int i = 0; i < count; i++)
		{
			list[i].gameObject.SetActive(false);
		}
		WeaponPocketData weaponPocketData = DeckMasterDataManagerProxy.GetWeaponPocketData(pid);
		WeaponData masterWeaponData = DeckMasterDataManagerProxy.GetMasterWeaponData(weaponPocketData.weaponId);
		SkillData masterSkillData = DeckMasterDataManagerProxy.GetMasterSkillData(skill_id);
		// If the skill or its list is missing, the sprites stay hidden and both labels keep
		// whatever active state and text they already had.
		if (masterSkillData != null && masterSkillData.needAtkList != null)
		{
			count = masterSkillData.needAtkList.Count;
			for (int i = 0; i < count; i++)
			{
				// Slot i shows the icon for the i-th required value, in list order.
				UISprite uisprite = list[i];
				uisprite.gameObject.SetActive(true);
				uisprite.spriteName = DeckMasterDataSkill.GetDropSpriteNameFromInt(masterSkillData.needAtkList[i]);
			}
			this.label_name.gameObject.SetActive(true);
			this.label_name.text = masterSkillData.name;
			this.label_atk.gameObject.SetActive(true);
			// Adding an empty string turns param0 into its text form for the label.
			this.label_atk.text = masterSkillData.param0 + string.Empty;
		}
	}

	public UILabel label_atk;

	public UILabel label_name;

	public UISprite sprite_1;

	public UISprite sprite_2;

	public UISprite sprite_3;

	public UISprite sprite_4;

	public UISprite sprite_5;
}
