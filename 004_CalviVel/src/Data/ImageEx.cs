/*
 * An Image control that also carries a remote URL string and an IsInteligent flag, both plain
 * stored values that default to null and false.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace CalviVel.Data
{
    public class ImageEx : Image
    {
        private String remoteUrl;
        public String RemoteUrl
        {
            get { return remoteUrl; }
            set { this.remoteUrl=value; }
        }

        private bool isInteligent=false;
        public bool IsInteligent{
            set {this.isInteligent=value;}
            get { return this.isInteligent; }
        }
    }
}
