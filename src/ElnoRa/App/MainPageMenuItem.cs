/*
 * Holds one menu entry's display data and the page type it opens. A new item opens MainPageDetail
 * and shows no separator unless these are set.
 */
using System;
using Xamarin.Forms;

namespace ElnoRa.App
{
    public class MainPageMenuItem
    {
        public MainPageMenuItem()
        {
            TargetType = typeof(MainPageDetail);
            ShowSeparator = false;
        }

        public int Id { get; set; }
        public string Title { get; set; }
        public string ClassId { get; set; }
        public string Icono { get; set; }      
        public bool ShowSeparator { get; set; }
        public Type TargetType { get; set; }
    }
}
