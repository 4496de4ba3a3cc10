// A notice from the server; each text is indexed by (int)ELanguage.
namespace game
{
    public class tbl_notice
    {
        public uint id;
        public string[] title;
        public string[] body;
        public string[] image_url;
        public string[] url_link;
    }
}
