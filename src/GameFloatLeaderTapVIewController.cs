/*
 * Shows a panel for the current deck leader's weapon skills. Show finds the RootManager object,
 * reads the current deck, then the leader's weapon pocket and weapon, and fills up to three rows
 * from skillId0, skillId1 and skillId2. A row whose skill lookup gives null has its drop view and
 * labels hidden. Hide switches off the camera, background and number sprites, and OnDestroy
 * destroys each referenced component with its game object.
 */
using UnityEngine;

public class GameFloatLeaderTapVIewController : MonoBehaviour {
	
	public Camera cam;
	public UISprite image;	
	public UILabel label_a1;
	public UILabel label_a2;
	public UILabel label_a3;
	
	public UILabel label_d1;
	public UILabel label_d2;
	public UILabel label_d3;
	public UISprite num_m1;
	public UISprite num_m2;
	public UISprite num_m3;
	
	public GameFloatRensaDropViewController rensaDropView1;
	public GameFloatRensaDropViewController rensaDropView2;
	public GameFloatRensaDropViewController rensaDropView3;
	
	/// <summary>
	/// Each non-null reference has its component and game object destroyed and its field cleared,
	/// so a later call skips fields already handled.
	/// </summary>
	void OnDestroy(){
		if (cam != null) {
			GameObject.Destroy (cam);
			GameObject.Destroy (cam.gameObject);
			cam = null;
		}
		if(image != null){
			GameObject.Destroy (image);
			GameObject.Destroy (image.gameObject);
			image = null;
		}
		if(label_a1 != null){
			GameObject.Destroy (label_a1);
			GameObject.Destroy (label_a1.gameObject);
			label_a1 = null;
		}
		
		if(label_a2 != null){
			GameObject.Destroy (label_a2);
			GameObject.Destroy (label_a2.gameObject);
			label_a2 = null;
		}
		
		if(label_a3 != null){
			GameObject.Destroy (label_a3);
			GameObject.Destroy (label_a3.gameObject);
			label_a3 = null;
		}
		
		if(num_m1 != null){
			GameObject.Destroy (num_m1);
			GameObject.Destroy (num_m1.gameObject);
			num_m1 = null;
		}
		
		if(num_m2 != null){
			GameObject.Destroy (num_m2);
			GameObject.Destroy (num_m2.gameObject);
			num_m2 = null;
		}
		
		if(num_m3 != null){
			GameObject.Destroy (num_m3);
			GameObject.Destroy (num_m3.gameObject);
			num_m3 = null;
		}
		
		if(rensaDropView1 != null){
			GameObject.Destroy (rensaDropView1);
			GameObject.Destroy (rensaDropView1.gameObject);
			rensaDropView1 = null;
		}
		
		if(rensaDropView2 != null){
			GameObject.Destroy (rensaDropView2);
			GameObject.Destroy (rensaDropView2.gameObject);
			rensaDropView2 = null;
		}
		
		if(rensaDropView3 != null){
			GameObject.Destroy (rensaDropView3);
			GameObject.Destroy (rensaDropView3.gameObject);
			rensaDropView3 = null;
		}
	}
	
	public void Show() {
		
		cam.gameObject.SetActive(true);
		cam.enabled = true;
		image.gameObject.SetActive(true);
		num_m1.gameObject.SetActive(true);
		num_m2.gameObject.SetActive(true);
		num_m3.gameObject.SetActive(true);
		// Found by name on every call, so the scene must contain an object named RootManager, and
		// the deck, pocket and weapon lookups are assumed to find their entries.
		RootManager script = GameObject.Find ("RootManager").GetComponent<RootManager> ();
		DeckData deckData = script.data.deckList.GetCurrentDeckData ();
		WeaponPocketData weaponData0 = script.data.weaponPocketList.GetWeaponPocketDataById (deckData.leaderWeaponPocketId);
		WeaponData w0 = script.masterData.weapon.GetWeaponDataById(weaponData0.weaponId);
		SkillData skill00 = script.masterData.skill.GetSkillDataById (w0.skillId0);
		SkillData skill10 = script.masterData.skill.GetSkillDataById (w0.skillId1);
		SkillData skill20 = script.masterData.skill.GetSkillDataById (w0.skillId2);
		if (skill00 != null) {
			rensaDropView1.Show(skill00,1);
			label_a1.gameObject.SetActive(true);
			label_d1.gameObject.SetActive(true);
			// The attack text is a fixed label plus BattleFormula.CalcSkill applied to the skill's
			// param0, the leader's attack and the skill's reflectRate, with 1 as the last
			// argument; the description gets a fixed suffix.
			label_a1.text = "攻撃力:"+BattleFormula.CalcSkill(skill00.param0,deckData.leaderAtk,skill00.reflectRate, 1);
			label_d1.text = skill00.description+"とは";
		} else {
			// An empty slot hides its drop view and both labels, so text from an earlier Show
			// stays hidden.
			rensaDropView1.Hide(1);
			label_a1.gameObject.SetActive(false);
			label_d1.gameObject.SetActive(false);
			
		}
		if (skill10 != null) {
			rensaDropView2.Show(skill10,1);
			label_a2.gameObject.SetActive(true);
			label_d2.gameObject.SetActive(true);
			label_a2.text = "攻撃力:"+BattleFormula.CalcSkill(skill10.param0,deckData.leaderAtk,skill10.reflectRate, 1);
			label_d2.text = skill10.description+"とは";
		} else {
			rensaDropView2.Hide(1);
			label_a2.gameObject.SetActive(false);
			label_d2.gameObject.SetActive(false);
		}
		if (skill20 != null) {
			rensaDropView3.Show(skill20,1);
			label_a3.gameObject.SetActive(true);
			label_d3.gameObject.SetActive(true);
			label_a3.text = "攻撃力:"+BattleFormula.CalcSkill(skill20.param0,deckData.leaderAtk,skill20.reflectRate, 1);
			label_d3.text = skill20.description+"とは";
		} else {
			rensaDropView3.Hide(1);
			label_a3.gameObject.SetActive(false);
			label_d3.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Only the camera, background and the three number sprites are switched off; labels and drop
	/// views keep whatever state Show left them in.
	/// </summary>
	public void Hide() {
		cam.enabled = false;
		cam.gameObject.SetActive(false);
		image.gameObject.SetActive(false);
		num_m1.gameObject.SetActive(false);
		num_m2.gameObject.SetActive(false);
		num_m3.gameObject.SetActive(false);
	}
}
