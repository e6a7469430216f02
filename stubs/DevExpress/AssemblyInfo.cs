// Stand-in for the DevExpress WinForms suite: assembly attributes only.
using System.Runtime.CompilerServices;
