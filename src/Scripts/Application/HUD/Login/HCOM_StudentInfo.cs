/*
 * Shows the current student's name, age, gender, CPF, ZIP and photo on a HUD panel. The student is
 * taken from the context service at injection and written out on every ShowComponent. Optional
 * HUDInfoScreenData shifts the panel and toggles its background.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using Zenject;

using TellaDor.Services;

namespace TellaDor.HUD
{
	public class HCOM_StudentInfo : AbstractHComponent
	{
		[Inject] private IContextService _context;

		protected HDES_StudentInfo studentInfoDescriptor;
		private IStudent studendata;


		[Inject]
		public void PostInject()
		{
			// Captured once at injection; a later change to CurrentStudent shows only if
			// PopulateComponent is called with it.
			studendata = _context.CurrentStudent;
		}


		public override void InitializeComponent( IHScreen screen, IHComponentDescriptor descriptor )
		{
			base.InitializeComponent( screen, descriptor );
			studentInfoDescriptor = (HDES_StudentInfo)descriptor;
		}


		public override void ShowComponent( object screenData )
		{
			HUDInfoScreenData _hguiInfoScreenData = screenData as HUDInfoScreenData;
			if ( _hguiInfoScreenData != null )
			{
				// The offset is added to the current position on every call, so showing twice with
				// an offset of (0, 10, 0) moves the panel 20 units.
				Vector3 position = gameObject.GetComponent<RectTransform>().localPosition + _hguiInfoScreenData.position;
				gameObject.GetComponent<RectTransform>().localPosition = position;
				studentInfoDescriptor.background.gameObject.SetActive( _hguiInfoScreenData.background );
			}

			PopulateComponent( studendata );
		}


		public void PopulateComponent( IStudent studentInfo )
		{
			if ( studentInfo != null )
			{
				// Only the guest key is localized; real names are shown as stored.
				studentInfoDescriptor.studentName.text = studentInfo.Name.Equals( "menu_guest" ) ? Localization.Get( studentInfo.Name ) : studentInfo.Name;
				studentInfoDescriptor.age.text = studentInfo.Age.ToString();
				studentInfoDescriptor.gender.text = Localization.Get( ( studentInfo.Gender == TellaDor.SocratesCOMDLL.GenderEnum.MALE ) ? "menu_male" : "menu_female" );

				// Null or empty CPF and ZIP both display "-".
				if ( studentInfo.CPF != null && !String.IsNullOrEmpty( studentInfo.CPF ) )
				{
					studentInfoDescriptor.CPF.text = studentInfo.CPF;
				}
				else
				{
					studentInfoDescriptor.CPF.text = "-";
				}

				if ( studentInfo.ZIP != null && !studentInfo.ZIP.Equals( "" ) )
				{
					studentInfoDescriptor.zip.text = studentInfo.ZIP;
				}
				else
				{
					studentInfoDescriptor.zip.text = "-";
				}

				Texture2D texture;
				// The Base64 photo is decoded once and cached on the student's PhotoTexture, so
				// later calls reuse it. LoadImage resizes the 0x0 texture to the image, and
				// invalid Base64 throws a FormatException.
				if ( ObjectUtil.IsNull( studentInfo.PhotoTexture ) && !String.IsNullOrEmpty( studentInfo.Photo ) )
				{
					texture = new Texture2D( 0, 0 );
					byte[] imageBytes = System.Convert.FromBase64String( studentInfo.Photo );
					texture.LoadImage( imageBytes );
					studentInfo.PhotoTexture = texture;
				}

				texture = studentInfo.PhotoTexture;
				if ( ObjectUtil.IsNotNull( texture ) )
				{
					// The sprite covers the whole texture with a centred pivot and goes into
					// overrideSprite, so the image's own sprite stays unchanged.
					studentInfoDescriptor.texturePhoto.overrideSprite = Sprite.Create( texture, new Rect( 0, 0, texture.width, texture.height ), new Vector2( 0.5f, 0.5f ) );
				}
			}
		}


		private void OnDestroy()
		{
			// Clears the override so the destroyed panel no longer points at the photo sprite.
			studentInfoDescriptor.texturePhoto.overrideSprite = null;
		}
	}
}
