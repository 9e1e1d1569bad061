/*
 * Finds the site's source folder and compiles every Razor view under a views folder the way the
 * site would on first request. The result is one temporary assembly, and the parser and compiler
 * errors are collected. Each fact asserts that no errors come back for one views folder and shows
 * the errors as its failure message.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Mvc.Razor;
using System.Web.Razor;
using System.Xml.Linq;
using Microsoft.CSharp;
using Xunit;

namespace Melreza.WebStore.Tests
{
    /// <summary>
    /// The views are compiled only when their page is first asked for; these tests compile them as the site does.
    /// </summary>
    public class ViewsTests
    {
        private static string Site()
        {
            var directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test output folder to the first ancestor that contains
            // src/Yosemite/Web/Views. If no ancestor does, directory becomes null and the loop
            // throws.
            while (!Directory.Exists(Path.Combine(directory.FullName, "src", "Yosemite", "Web", "Views")))
            {
                directory = directory.Parent;
            }
            return Path.Combine(directory.FullName, "src", "Yosemite", "Web");
        }

        /// <summary>
        /// Generates each view's class with MVC's Razor host, importing the namespaces of its folder's web.config, and
        /// compiles them all with the runtime's C# compiler against the site's bin; gives the parser and compiler errors.
        /// </summary>
        private static IEnumerable<string> Compile(string site, string viewsFolder)
        {
            // Only the namespace attribute of each add element under a namespaces element is used.
            var namespaces = XDocument.Load(Path.Combine(viewsFolder, "web.config")).Descendants("namespaces").Elements("add").Select(a => (string)a.Attribute("namespace")).ToList();
            var errors = new List<string>();
            var units = new List<CodeCompileUnit>();
            foreach (var file in Directory.GetFiles(viewsFolder, "*.cshtml", SearchOption.AllDirectories))
            {
                // The virtual path is the file path with the site prefix removed, so
                // ...\Web\Views\Home\Index.cshtml gives ~/Views/Home/Index.cshtml. The class name
                // uses the count taken before the add, so the views become View0, View1, and so
                // on.
                var host = new MvcWebPageRazorHost("~" + file.Substring(site.Length).Replace('\\', '/'), file) { DefaultClassName = "View" + units.Count };
                namespaces.ForEach(n => host.NamespaceImports.Add(n));
                GeneratorResults results;
                using (var reader = new StreamReader(file))
                {
                    results = new RazorTemplateEngine(host).GenerateCode(reader, null, null, file);
                }
                // LineIndex counts from zero, so 1 is added to report the line number as an editor
                // shows it.
                errors.AddRange(results.ParserErrors.Select(e => string.Format("{0}({1}): {2}", file, e.Location.LineIndex + 1, e.Message)));
                // The generated code is kept even when parsing fails, so the compile still runs
                // and reports errors from the other views.
                units.Add(results.GeneratedCode);
            }

            // The GUID gives every run its own output file, so runs never overwrite each other's
            // output.
            var parameters = new CompilerParameters { OutputAssembly = Path.Combine(Path.GetTempPath(), "views-" + Guid.NewGuid().ToString("N") + ".dll") };
            parameters.ReferencedAssemblies.AddRange(new[] { "System.dll", "System.Core.dll", "System.Xml.dll", "System.Data.dll", "Microsoft.CSharp.dll", "System.Web.dll", "System.Web.Abstractions.dll",
                "System.Web.ApplicationServices.dll", "System.Web.Extensions.dll", "System.ComponentModel.DataAnnotations.dll", "System.Configuration.dll", "System.Runtime.Caching.dll", "System.Runtime.Serialization.dll", "System.ServiceModel.dll" });
            // References every dll in the site's bin, so the site must be built before these tests
            // run.
            parameters.ReferencedAssemblies.AddRange(Directory.GetFiles(Path.Combine(site, "bin"), "*.dll"));
            var compiled = new CSharpCodeProvider().CompileAssemblyFromDom(parameters, units.ToArray());
            // Warnings are dropped; only errors count as failures.
            errors.AddRange(compiled.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => string.Format("{0}({1}): {2}", e.FileName, e.Line, e.ErrorText)));
            // The assembly is needed only to get the errors, so it is deleted straight away.
            File.Delete(parameters.OutputAssembly);
            return errors;
        }

        [Fact]
        public void TheStorefrontViewsCompile()
        {
            string site = Site();
            List<string> errors = Compile(site, Path.Combine(site, "Views")).ToList();

            // On failure, the message lists each error on its own line.
            Assert.True(errors.Count == 0, string.Join(Environment.NewLine, errors));
        }

        [Fact]
        public void TheSetupViewsCompile()
        {
            string site = Site();
            List<string> errors = Compile(site, Path.Combine(site, "Areas", "Setup", "Views")).ToList();

            Assert.True(errors.Count == 0, string.Join(Environment.NewLine, errors));
        }
    }
}
