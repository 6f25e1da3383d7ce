/*
 * Shows one HUD indication at a time for IndicationMessageData messages: localized text plus an
 * optional sprite or sprite animation from the in-game atlas. The alpha of indicationBody works as
 * the shown flag. ShowMessage sets it to 1, and HideMessage and the timed HideAt set it to 0.
 * StartAnimation keeps cycling frames only while that alpha is non-zero. Each new message stops
 * the previous animation and hide coroutines before starting its own.
 */
using System.Collections;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD{
public class HCOM_IG_IndicationsPanel : AbstractHComponentWithMessagingSupport {

    private Atlas atlas;

    protected HDES_IG_IndicationsPanel indicationsDescriptor;

    [Inject]
    protected IDataBusService databus;

    protected IEnumerator animRoutine;
    protected IEnumerator hideRoutine;
	
	[Inject]
	public void PostInject(){
		atlas = _guiService.GetAtlas("HUD_InGameAtlas.asset", null);
	}

	public override void ShowComponent(object screenData){

	}

	public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor) {
		
		base.InitializeComponent(screen, descriptor);

        indicationsDescriptor = (HDES_IG_IndicationsPanel) descriptor;

        SetInitialValues();
	}

	public override void ShowMessage(IHUDMessage message){

		if(message is IndicationMessageData){

            // Stopping both coroutines first keeps an older timer from hiding this message early.
            // It also keeps two animations from writing to the same image.
            if(animRoutine != null)
                StopCoroutine(animRoutine);

            if(hideRoutine != null)
                StopCoroutine(hideRoutine);

			if(message.message != null){
                indicationsDescriptor.indicationText.text = Localization.Get(message.message);
            }
				
			indicationsDescriptor.indicationBody.alpha = 1f;

			// A hideAt of zero or below falls back to 300 seconds. OnPlayAnimPassengers passes -1,
			// so its message hides after 300 s.
			if(message.hideAt > 0f){
				hideRoutine = HideAt(message.hideAt);
				StartCoroutine(hideRoutine);
			}else{
				hideRoutine = HideAt(300f);
				StartCoroutine(hideRoutine);
			}

			ProcessIcon(message.icon);
		}

	}

	public override void HideMessage(){
		indicationsDescriptor.indicationBody.alpha = 0f;
	}

	/// <summary>
	/// Icon strings take three forms. "anim:NAME" plays the named animation definition, "icon:NAME"
	/// shows sprite NAME, and any other text is used whole as the sprite name. A null or empty
	/// string hides the image.
	/// </summary>
	protected void ProcessIcon(string icon){
		if (string.IsNullOrEmpty(icon)){
			indicationsDescriptor.indicationImage.gameObject.SetActive(false);
			return;     
        }
		
		indicationsDescriptor.indicationImage.gameObject.SetActive(true);

		if (icon.StartsWith("anim:")) {
			string animDefName = icon.Replace ("anim:", "");
			IAnimDefinition animDef = _guiService.GetAnimationDefinition (animDefName);
			if (animDef != null) {
				animRoutine = StartAnimation (animDef);
				StartCoroutine (animRoutine);
			} else {
				logger.Log ("No esta definida la animacion " + animDefName + " en el fichero GUIManagerConfig");
			}
		} else if (icon.StartsWith("icon:")) {
			if(atlas != null)
				indicationsDescriptor.indicationImage.sprite = atlas.GetSprite (icon.Replace("icon:", ""));
		}else{
			if(atlas != null)
				indicationsDescriptor.indicationImage.sprite = atlas.GetSprite (icon);
		}
	}
	

	/// <summary>
	/// Frame numbers run from minValue to maxValue inclusive, so min 1 and max 4 give sprites
	/// prefix1 to prefix4 and then wrap back to prefix1. The alpha test runs before each frame, so
	/// after hiding the loop ends within one frameSeconds wait. A null atlas ends the loop at once.
	/// </summary>
	IEnumerator StartAnimation (IAnimDefinition animDef){

		string iconpref = animDef.spritePrefix;
		int minV = animDef.minValue;
		int maxV = animDef.maxValue;
		float interval = animDef.frameSeconds;
		
		int[] frames = new int[maxV - minV + 1];
		for(int i = 0, c = minV; i < frames.Length; i++, c++) frames[i] = c;
		int frameCounter = 0;
		
		while (indicationsDescriptor.indicationBody.alpha != 0) {
            if (atlas == null)
                break;
				
			indicationsDescriptor.indicationImage.sprite = atlas.GetSprite( iconpref + frames[frameCounter].ToString());
			yield return new WaitForSeconds (interval);
			frameCounter = (frameCounter + 1) % frames.Length;
		}

	}
	
	IEnumerator HideAt(float hideAt){
		yield return new WaitForSeconds(hideAt);
		HideMessage();
	}
	
	private void SetInitialValues(){
		indicationsDescriptor.indicationBody.alpha = 0f;
	}

	void OnDisable(){
	
	}
	
	void OnPlayAnimPassengers(){
		ShowMessage(new IndicationMessageData("hud_ig_animPassengers", "anim:IG_A95", "HUD_InGameAtlas", -1f));
	}
}}
