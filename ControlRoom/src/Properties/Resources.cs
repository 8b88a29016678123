/*
 * Hands out bitmaps from the assembly's embedded resource set through one shared ResourceManager.
 * Each property passes its key to image, which looks the key up and casts the result, so every get
 * does a fresh lookup rather than reading a stored field.
 */
using System.Drawing;
using System.Resources;

namespace ControlRoom.Properties
{
    /// <summary>
    /// The program's images, by name. The art is missing: each is a blank placeholder.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Created once with the type. The base name must match the embedded resource set's name,
        /// otherwise the first lookup throws MissingManifestResourceException.
        /// </summary>
        private static ResourceManager resourceMan = new ResourceManager("ControlRoom.Properties.Resources", typeof(Resources).Assembly);

        private static Bitmap image(string name)
        {
            // GetObject returns null for a key that is not in the set, and casting null succeeds,
            // so a wrong name gives a null image rather than an error; a resource of another type
            // throws InvalidCastException here.
            return (Bitmap)resourceMan.GetObject(name);
        }

        /// <summary>
        /// The key is the string literal, not the property name, so renaming a property leaves its
        /// lookup unchanged, while renaming a resource needs the literal changed too.
        /// </summary>
        internal static Bitmap CML_export32 { get { return image("CML_export32"); } }
        internal static Bitmap Control_Room { get { return image("Control_Room"); } }
        internal static Bitmap Minus_icon_s { get { return image("Minus_icon_s"); } }
        internal static Bitmap Options_Icon_32x32 { get { return image("Options_Icon_32x32"); } }
        internal static Bitmap Plus_icon_s { get { return image("Plus_icon_s"); } }
        internal static Bitmap Redo_icon32 { get { return image("Redo_icon32"); } }
        internal static Bitmap Samples { get { return image("Samples"); } }
        internal static Bitmap Script_Go_32 { get { return image("Script_Go_32"); } }
        internal static Bitmap Undo_icon32 { get { return image("Undo_icon32"); } }
        internal static Bitmap blank_badge_blue16 { get { return image("blank_badge_blue16"); } }
        internal static Bitmap blank_badge_green16 { get { return image("blank_badge_green16"); } }
        /// <summary>
        /// Lookups are case-sensitive, so a key such as this one must keep the exact casing of its
        /// resource.
        /// </summary>
        internal static Bitmap cml_import32 { get { return image("cml_import32"); } }
        internal static Bitmap connect1 { get { return image("connect1"); } }
        internal static Bitmap control32 { get { return image("control32"); } }
        internal static Bitmap dialog_warning { get { return image("dialog_warning"); } }
        internal static Bitmap document_export { get { return image("document_export"); } }
        internal static Bitmap document_import32 { get { return image("document_import32"); } }
        internal static Bitmap document_new { get { return image("document_new"); } }
        internal static Bitmap document_new16 { get { return image("document_new16"); } }
        internal static Bitmap document_new32 { get { return image("document_new32"); } }
        internal static Bitmap document_save { get { return image("document_save"); } }
        internal static Bitmap document_save16 { get { return image("document_save16"); } }
        internal static Bitmap document_save_as__32 { get { return image("document_save_as__32"); } }
        internal static Bitmap down { get { return image("down"); } }
        internal static Bitmap edit_clear { get { return image("edit_clear"); } }
        internal static Bitmap folder1 { get { return image("folder1"); } }
        internal static Bitmap gnome_font_x_generic { get { return image("gnome_font_x_generic"); } }
        internal static Bitmap gnome_panel_window_menu { get { return image("gnome_panel_window_menu"); } }
        internal static Bitmap new_file_program32 { get { return image("new_file_program32"); } }
        internal static Bitmap project_new { get { return image("project_new"); } }
        internal static Bitmap script_gear { get { return image("script_gear"); } }
        internal static Bitmap search { get { return image("search"); } }
        internal static Bitmap terminal32 { get { return image("terminal32"); } }
        /// <summary>
        /// A new image needs one more property of this same form, with its resource name as the
        /// key.
        /// </summary>
        internal static Bitmap up { get { return image("up"); } }
    }
}
