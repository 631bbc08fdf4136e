/*
 * Lang is a single shared object that supplies dialog header text chosen by the language id from
 * Preferences. It raises LangChanged to subscribers when UpdateLang is called, and it reads named
 * strings from the component resources of a given object's type.
 */
using System;
using System.ComponentModel;

namespace CYVATRA
{
	public delegate void LangEventHandler(object sender, LangEventArgs e);

	public class LangEventArgs : EventArgs
	{
		public string lang;
		public int id;

	}

	public sealed class  Lang
	{
		/// <summary>
		/// The instance is created eagerly, and the private constructor keeps it the only one.
		/// </summary>
		private static Lang instance = new Lang();

		public static Lang Instance
		{
			get { return instance; }
		}
		
		public event LangEventHandler LangChanged;

		Lang() {}

		public string getTemplateHeader()
		{
			switch (Preferences.Instance.GetLangId())
			{
				case Preferences.RU: return "Выберите файл шаблона";
				case Preferences.UKR: return "Виберіть файл шаблону";
				// DE falls through to default, so German and any unrecognised id get English.
				case Preferences.DE: 
				default: return "Choose template file";
			}
		}

		public string getDstTemplateHeader()
		{
			switch (Preferences.Instance.GetLangId())
			{
				case Preferences.RU: return "Сохранить отчет как";
				case Preferences.UKR: return "Зберегти звіт як";
				case Preferences.DE: 
				default: return "Save report as";
			}
		}

		public void UpdateLang(string newLang, int id)
		{
			LangEventArgs e = new LangEventArgs();
			e.lang = newLang;
			e.id = id;
			// Without this check, raising the event with no subscribers would throw
			// NullReferenceException.
			if (LangChanged != null)
				LangChanged(this, e);
		}

		public string GetStringRes(string name, object obj)
		{
			// The lookup uses obj's runtime type, so a null obj throws. A new manager is built on
			// every call.
			ComponentResourceManager resman = new ComponentResourceManager(obj.GetType());
			return resman.GetString(name);
		}

	}

}
