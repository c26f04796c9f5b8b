/*
 * Builds each scene's objects when Engine runs the builder that Register hands it under the
 * scene's name. Build makes one object per listed script, named after that script, and only then
 * lets Fill set each script's empty public fields by their type. A part given as a Type array
 * pairs a list script with the row script placed in its GameObject templates. After filling, every
 * CanvasGroup in Engine.Objects is hidden and made click-through, the anasayfa home panel is shown
 * again, and the menu's slider is wired to its handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OpenCVForUnitySample;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The objects that the missing scene files would hold: each scene's scripts, a child object for
    /// each UI field they declare, an inactive "Item" template with its row script for each list,
    /// and the references between the scripts of one scene. Index 0 is the main menu.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            Add("anasayfa", typeof(anasayfa), typeof(DatabaseHelper), typeof(Guncelle), typeof(EasyTween), typeof(backButton));
            Add("branslar", new[] { typeof(booksScrollView), typeof(booksScrollItem) }, typeof(backButton));
            Add("kitaplar", new[] { typeof(unitsScrollView), typeof(unitsScrollItem) }, typeof(backButton));
            Add("tests", new[] { typeof(testsScrollView), typeof(testsScrollItem) }, typeof(backButton));
            Add("menu", typeof(MainMenuControl), typeof(Buttonlar), typeof(backButton));
            Add("ogrenciler", new[] { typeof(ogrScrollView), typeof(ogrScrollItem) }, typeof(ogrenciler_sayfa), typeof(backButton));
            Add("sistem", new[] { typeof(SistemScrollView), typeof(SistemScrollItem) }, typeof(backButton));
            Add("OptikokumaYatay", typeof(OptikOkuYatay), typeof(soundPlayer), typeof(backButton));
            Add("YgsOptikokuma", typeof(YgsOpticalFlowSample), typeof(soundPlayer), new[] { typeof(ListView), typeof(kttSinavScrollItem) }, typeof(backButton));
            Add("kttSinavlar", new[] { typeof(kttSinavDynamicScrollView), typeof(kttSinavScrollItem) }, typeof(kttPDFOgrenciListesi), typeof(getmepdf), typeof(backButton));
            Add("kttPuanlama", new[] { typeof(kttPuanlama2ScrollView), typeof(kttPuanlama2ScrollItem) }, new[] { typeof(liste2ScrollView), typeof(kttPuanlamaScrollItem) }, typeof(kttPDFOgrenci), typeof(getmepdf), typeof(backButton));
            Add("YgsTestSonucu", new[] { typeof(liste2ScrollView), typeof(liste2ScrollItem) }, typeof(backButton));
            Add("ScrollView", new[] { typeof(view), typeof(view_item) }, typeof(backButton));
        }

        /// <summary>
        /// Each part is either a Type or a Type array holding the list script and then the row
        /// script; the build itself is deferred into the lambda given to Engine.
        /// </summary>
        static void Add(string name, params object[] parts)
        {
            Engine.RegisterScene(name, () => Build(parts));
        }

        static void Build(object[] parts)
        {
            List<KeyValuePair<Component, Type>> made = new List<KeyValuePair<Component, Type>>();
            foreach (object part in parts)
            {
                Type[] list = part as Type[];
                Type script = list != null ? list[0] : (Type)part;
                GameObject go = new GameObject(script.Name);
                // Scripts in the OpenCVForUnitySample namespace get a Renderer first, which is the
                // object whose material texture show and save read.
                if (script.Namespace == "OpenCVForUnitySample") go.AddComponent<Renderer>();
                // The row type is null for plain scripts.
                made.Add(new KeyValuePair<Component, Type>(go.AddComponent(script), list != null ? list[1] : null));
            }
            List<Component> scene = made.Select(m => m.Key).ToList();
            // Filling waits until every script exists, so a reference field can point at a script
            // listed later in the same scene.
            foreach (KeyValuePair<Component, Type> m in made) Fill(m.Key, m.Value, scene);
            // Panels start hidden, but for the main menu's home panel.
            foreach (CanvasGroup panel in Engine.Objects.Select(g => g.GetComponent<CanvasGroup>()).Where(p => p != null))
            {
                panel.alpha = 0;
                panel.blocksRaycasts = false;
            }
            anasayfa home = scene.OfType<anasayfa>().FirstOrDefault();
            // Only alpha comes back for the home panel; its blocksRaycasts stays false from the
            // loop above.
            if (home != null) home.menuAnasayfa.alpha = 1;
            MainMenuControl menu = scene.OfType<MainMenuControl>().FirstOrDefault();
            // Wired after filling, because mSlider is only set by Fill.
            if (menu != null) menu.mSlider.onValueChanged.AddListener(menu.sliderChanged);
        }

        static void Fill(Component c, Type row, List<Component> scene)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                // Fields declared by UnityEngine base classes, and fields already non-null, for
                // example from an initializer, are left alone; only public instance fields are
                // seen.
                if (f.DeclaringType.Namespace == "UnityEngine" || f.GetValue(c) != null) continue;
                object value = null;
                if (t == typeof(GameObject))
                {
                    // Each GameObject field becomes a template under the script: a new "Item"
                    // holding the row script, whose own fields are filled with no row type.
                    GameObject item = new GameObject("Item");
                    item.transform.parent = c.transform;
                    Fill(item.AddComponent(row), null, scene);
                    // Deactivated after filling, so Screen leaves the template out.
                    item.SetActive(false);
                    value = item;
                }
                else if (t == typeof(AudioClip)) value = new AudioClip { name = f.Name };
                else if (typeof(MonoBehaviour).IsAssignableFrom(t) && t.Namespace != "UnityEngine") value = scene.FirstOrDefault(t.IsInstanceOfType);
                else if (typeof(Component).IsAssignableFrom(t))
                {
                    GameObject child = new GameObject(f.Name);
                    child.transform.parent = c.transform;
                    // Other components go on a child named after the field; a RectTransform field
                    // takes the child's transform instead of a new component.
                    value = t == typeof(RectTransform) ? child.transform : child.AddComponent(t);
                }
                if (value != null) f.SetValue(c, value);
            }
        }
    }
}
