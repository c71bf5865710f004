/*
 * Menu entry whose target Type is required at construction, while the title is set afterwards.
 */
using System;

namespace velreZo.CheckPlaca.App.Models
{
    public class MenuItem
    {
        public MenuItem(Type targetType)
        {
            this.TargetType = targetType;
        }

        public string Title { get; set; }
        public Type TargetType { get; set; }
    }
}
