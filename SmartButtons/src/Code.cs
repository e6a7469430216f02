/*
 * Holds the settings of one user-defined button (name, text, image, layout pattern and a C# source
 * text) and runs that source on demand. Eval compiles the source through CodeGenerator into
 * assembly bytes, loads them, and invokes the public static parameterless method named by
 * ClassName and MethodName. The compiled bytes and the loaded assembly are cached on the instance.
 * Setting Code drops both, and setting the bytes drops the loaded assembly, so the cache always
 * follows the current source. CodeGenerator compiles against the assemblies referenced by this
 * library and by RalveVio.MiHost's assembly.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using System.CodeDom;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace SmartButtons
{
    /// <summary>
    /// Serializable by XmlSerializer through its public properties; deserializing sets Code through
    /// its setter, so a loaded instance has no compiled bytes and its first Eval compiles.
    /// </summary>
    public class CodeInfo
    {
        private string _btnName;
        private string _btnText;
        private string _code;
        private string _className;
        private string _methodName;
        private Image _image;
        private ButtonPattern _btnPattern;
        /// <summary>
        /// Compiled assembly image; null means the source must be compiled before it can run.
        /// </summary>
        private byte[] _ass_b;
        /// <summary>
        /// Assembly loaded from _ass_b; null means it must be loaded or compiled again.
        /// </summary>
        private System.Reflection.Assembly _ass;

        public enum ButtonPattern { Text, Image, ImageBeforeText, ImageAfterText, ImageAboveText, ImageBelowText}

        /// <summary>
        /// When this native call returns true, Eval returns false without compiling or running
        /// anything.
        /// </summary>
        [DllImport("SmartPanelsLib.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool LimitedMode();

        public string ButtonName
        {
            // The stored value keeps any surrounding spaces; only reads are trimmed.
            get { return _btnName.Trim(); }
            set { _btnName = value; }
        }
        public string ButtonText
        {
            get { return _btnText; }
            set { _btnText = value; }
        }
        public string ClassName
        {
            get { return _className; }
            set { _className = value; }
        }

        public string MethodName
        {
            get { return _methodName; }
            set { _methodName = value; }
        }
        public string Code
        {
            get { return _code; }
            set
            {
                // Clearing the cached bytes (and, through that setter, the loaded assembly) keeps
                // Eval from running code compiled from an older source.
                Assembly = null;
                _code = value;
            }
        }
        [XmlIgnore]
        internal byte[] Assembly
        {
            get { return _ass_b; }
            set
            {
                // New bytes make any loaded assembly stale, so Eval reloads from these bytes.
                _ass = null;
                _ass_b = value;
            }
        }
        [XmlIgnore]
        public Image Img
        {
            get { return _image; }
            set { _image = value; }
        }
        /// <summary>
        /// Persists the image as PNG bytes under the "Image" element; the getter encodes anew on
        /// every read.
        /// </summary>
        [XmlElement("Image")]
        public byte[] ImageBuffer
        {
            get
            {
                if (Img == null) return null;
                using (MemoryStream ms = new MemoryStream())
                {
                    Img.Save(ms, ImageFormat.Png);
                    return ms.ToArray();
                }
            }
            set
            {
                if (value == null)
                {
                    Img = null;
                    return;
                }
                using (MemoryStream ms = new MemoryStream(value))
                {
                    // The decoded Bitmap is copied, so the image no longer needs the stream once it is disposed.
                    using (Bitmap tmp = new Bitmap(ms))
                    {
                        Img = new Bitmap(tmp);
                    }
                }
            }
        }

        public ButtonPattern BtnPattern
        {
            get { return _btnPattern; }
            set { _btnPattern = value; }
        }

        public CodeInfo() { }

        /// <summary>
        /// Sets the image and pattern fields directly; Code goes through its setter, which clears
        /// any cache.
        /// </summary>
        public CodeInfo(string btnName, string btnText, string className, string methodName, string code, Image image, ButtonPattern btnPattern)
            :this()
        {
            ButtonName = btnName;
            ButtonText = btnText;
            ClassName = className;
            MethodName = methodName;
            Code = code;
            _image = image;
            _btnPattern = btnPattern;
        }

        public CodeInfo(string btnName, string btnText, string className, string methodName, string code, byte[] assembly, Image image, ButtonPattern btnPattern) :
            this(btnName, btnText, className, methodName, code, image, btnPattern)
        {
            // Must follow the chained constructor: the Code setter there clears the bytes, so
            // setting them earlier would lose them.
            Assembly = assembly;
        }


        /// <summary>
        /// Returns true only if the target method ran without throwing; every failure is shown in a
        /// message box titled ClassName.MethodName and gives false.
        /// </summary>
        public bool Eval(bool forceCompile = false)
        {
            if (LimitedMode())
                return false;
            try
            {
                // Cache levels: with a loaded assembly nothing is done; with bytes only, they are
                // loaded; with neither, or when forced, the source is compiled.
                if (_ass == null || forceCompile)
                {
                    if (_ass_b == null || forceCompile)
                    {
                        byte[] ass_b;
                        var compile_result = CodeGenerator.Compile(_code, out ass_b);
                        if (compile_result.Errors.HasErrors)
                        {
                            // HasErrors means at least one entry is not a warning, so First finds
                            // one; its text becomes the message shown below.
                            throw new Exception(compile_result.Errors.Cast<CompilerError>().First(err => !err.IsWarning).ErrorText);
                        }
                        _ass = System.Reflection.Assembly.Load(ass_b);
                        _ass_b = ass_b;
                    }
                    else
                    {
                        try
                        {
                            _ass = System.Reflection.Assembly.Load(_ass_b);
                        }
                        catch (Exception e)
                        {
                            // Dropping bytes that fail to load makes the next call compile from
                            // source instead of retrying them.
                            _ass_b = null;
                            throw e;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, e.Message, _className + "." + _methodName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            try
            {
                // GetMethod without binding flags finds only public methods, and the null target
                // and argument list require it to be static and parameterless; a missing class
                // gives a null type and throws here.
                _ass.GetType(_className).GetMethod(_methodName).Invoke(null, null);
                return true;
            }
            catch (Exception e)
            {
                // Any failure, including an exception thrown by the method itself, recompiles from
                // source and runs once more, so the method can run twice; the forced pass shows
                // the error instead of retrying.
                if (!forceCompile)
                    return Eval(true);//recompile

                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, e.Message, _className + "." + _methodName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }

    class CodeGenerator
    {
        public static CompilerResults Compile(string source, out byte[] ass_b)
        {
            // GetTempFileName creates an empty file; the compiler overwrites it, and the finally
            // block deletes it.
            string file = Path.GetTempFileName();
            try
            {
                var cgp = CodeDomProvider.CreateProvider("CSharp");
                var cp = new CompilerParameters();
                cp.GenerateExecutable = false;
                cp.GenerateInMemory = false;
                cp.TreatWarningsAsErrors = false;

                cp.OutputAssembly = file;

                cp.IncludeDebugInformation = false;

                // References every assembly this library and RalveVio.MiHost's assembly reference,
                // so the compiled code can use the same libraries.
                foreach (var path in GetReferencesAssembliesPaths())
                    cp.ReferencedAssemblies.Add(path);

                var result = cgp.CompileAssemblyFromSource(cp, source);

                // The bytes are read only on success; otherwise the out value is null and callers
                // must check the returned errors.
                if ((!result.Errors.HasErrors) && (File.Exists(file)))
                {
                    ass_b = File.ReadAllBytes(file);
                }
                else
                    ass_b = null;

                return result;
            }
            finally
            {
                // A failed delete is ignored so it cannot hide the compile result.
                try
                {
                    if (File.Exists(file))
                        File.Delete(file);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Lazily yields a file path for each referenced assembly that can be found; exceptions
        /// other than the two caught below propagate to the caller.
        /// </summary>
        public static IEnumerable<string> GetReferencesAssembliesPaths()
        {
            foreach (var assName in Assembly.GetExecutingAssembly().GetReferencedAssemblies().Union(typeof(RalveVio.MiHost).Assembly.GetReferencedAssemblies()).Distinct())
            {
                string path;
                try
                {
                    // Resolving by full name finds assemblies through the runtime's normal search,
                    // such as the GAC.
                    path = Assembly.ReflectionOnlyLoad(assName.FullName).Location;
                }
                catch (FileNotFoundException e)
                {
                    // Fallback: a file named after the assembly in RalveVio.MiHost.Dir.
                    var path2 = Path.Combine(RalveVio.MiHost.Dir.FullName, assName.Name + ".dll");
                    if (File.Exists(path2))
                    {
                        path = Assembly.ReflectionOnlyLoadFrom(path2).Location;
                    }
                    else
                        continue; // сборки нет ни в системе, ни в папке плагинов (WPF под Mono)
                }
                catch (FileLoadException e)
                {
                    var path2 = Path.Combine(RalveVio.MiHost.Dir.FullName, assName.Name + ".dll");
                    if (File.Exists(path2))
                    {
                        path = Assembly.ReflectionOnlyLoadFrom(path2).Location;
                    }
                    else
                        continue; // сборки нет ни в системе, ни в папке плагинов (WPF под Mono)
                }
                yield return path;
            }
        }

        /// <summary>
        /// Unlike the overload above, this does not set an output path, does not read the result
        /// into memory and does not delete any file; it only returns the compiler results.
        /// </summary>
        public static CompilerResults Compile(string source)
        {
            var cgp = CodeDomProvider.CreateProvider("CSharp");
            var cp = new CompilerParameters();
            cp.GenerateExecutable = false;
            cp.GenerateInMemory = false;
            cp.WarningLevel = 4;

            foreach (var path in GetReferencesAssembliesPaths())
                cp.ReferencedAssemblies.Add(path);

            return cgp.CompileAssemblyFromSource(cp, source);
        }
    }
}
