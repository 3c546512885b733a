/*
 * Builds an indented HTML fragment in memory through chained calls and writes it into a template
 * file. push and pop keep a stack of open tag names, so closing tags need no argument, and the
 * stack depth sets the indentation written after each line break. The tag, table and list helpers
 * are nested push, text and pop calls, with lambdas writing inner content while the enclosing
 * element is open. Save wraps the result in a template and writes it under the persistent data
 * path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Net;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Unity;
using Common.GameLogic.Model;
using System.IO;

namespace Cyrevio.GameLogic.Controllers.AI
{
    class HtmlBuilder
    {
        private StringWriter writer = new StringWriter();
        private Stack<string> openTags = new Stack<string>();

        public override string ToString()
        {
            return writer.ToString();
        }

        public void Save( string filename )
        {
            // Output goes to ai_output under the persistent data path, created if absent. The
            // template path is relative to the current working directory.
            var reportPath = Application.persistentDataPath + "/ai_output";
            if (!Directory.Exists( reportPath ))
            {
                Directory.CreateDirectory( reportPath );
            }

            var templatesPath = "Assets/ai_diag/templates";
            var templateContent = File.ReadAllText( templatesPath + "/"+ filename + ".tmpl" );
            // Every "%%%" marker is replaced. For example, Save("report.html") reads
            // Assets/ai_diag/templates/report.html.tmpl and writes ai_output/report.html.
            var reportContent = templateContent.Replace( "%%%", writer.ToString() );

            File.WriteAllText(reportPath + "/" + filename, reportContent);
        }

        public HtmlBuilder push( string tagName )
        {
            // The tag is written before the push and with WriteLine, so the next line gets no
            // indentation. The overload taking a class pushes first and uses textLn, which indents
            // the next line one level deeper.
            writer.WriteLine( "<" + tagName + ">" );
            openTags.Push( tagName );
            return this;
        }

        public HtmlBuilder push( string tagName, string cssClass )
        {
            openTags.Push( tagName );
            textLn( "<" + tagName + " class='" + cssClass + "'>" );
            return this;
        }

        public HtmlBuilder pop( string tagNameProof=null )
        {
            // Closes whatever is on top of the stack, whatever argument is passed. Popping an
            // empty stack throws InvalidOperationException.
            var tagName = openTags.Pop();
            textLn( "</" + tagName + ">" );
            return this;
        }

        public HtmlBuilder tag( string tagName )
        {
            return text( "<" + tagName + "/>" );
        }

        public HtmlBuilder tag( string tagName, string content )
        {
            return push( tagName ).text( content ).pop();
        }

        public HtmlBuilder tag( string tagName, string cssClass, string content )
        {
            return push( tagName, cssClass ).text( content ).pop();
        }

        public HtmlBuilder tag( string name, System.Action content )
        {
            push( name );
            // A null action yields an empty element.
            if (content != null) content();
            pop( name );
            return this;
        }

        public HtmlBuilder tag( string name, string cssClass, System.Action content )
        {
            push( name, cssClass );
            if (content != null) content();
            pop( name );
            return this;
        }

        public HtmlBuilder pre( System.Action content )
        {
            return tag( "pre", content );
        }

        public HtmlBuilder br()
        {
            return tag( "br" );
        }

        /// <summary>
        /// Writes one header row from headers, then one row per item with cells from cellFunction.
        /// For example, headers {"Name","Score"} and two items produce three tr elements.
        /// </summary>
        public HtmlBuilder table<T>( IEnumerable<string> headers, IEnumerable<T> rowData, System.Func<T, IEnumerable<string>> cellFunction  )
        {
            tag( "table", "table table-bordered", () =>
            {
                tag( "tr", () => 
                {
                    foreach( var header in headers )
                    {
                        tag( "th", header );
                    }
                });

                foreach (var rowItem in rowData)
                {
                    tag( "tr", () =>
                    {
                        var cells = cellFunction(rowItem);
                        foreach (var cell in cells)
                        {
                            tag( "td", cell );
                        }
                    } );
                }
            });
            return this;
        }

        public HtmlBuilder ulist<T>( List<T> l, System.Action<T> elContent )
        {
            tag( "ul", () =>
            {
                foreach( var x in l )
                {
                    // Each li is opened before elContent runs, so whatever elContent writes lands
                    // inside that item.
                    tag( "li", () => elContent( x ) );
                }
            });
            return this;
        }

        public HtmlBuilder listgroup<T>( List<T> l, System.Action<T> elContent)
        {
            tag("ul", "list-group", () =>
            {
                foreach (var x in l)
                {
                    tag("li", "list-group-item", () => elContent(x));
                }
            });
            return this;
        }


        public HtmlBuilder olist<T>( List<T> l, System.Action<T> elContent )
        {
            tag( "ol", () =>
            {
                foreach (var x in l)
                {
                    tag( "li", () => elContent( x ) );
                }
            } );
            return this;
        }

        private void Indent()
        {
            for (int i = 0; i < openTags.Count; i++ )
            {
                writer.Write( "    " );
            }
        }

        /// <summary>
        /// The indent is written after the newline, so the next write starts at the current stack
        /// depth.
        /// </summary>
        public HtmlBuilder textLn( string txt="" )
        {
            writer.WriteLine( txt );
            Indent();
            return this;
        }

        public HtmlBuilder text( int val  )
        {
            writer.Write( val );
            return this;
        }

        public HtmlBuilder text( double val )
        {
            writer.Write( val );
            return this;
        }

        public HtmlBuilder text( string txt )
        {
            writer.Write( txt );
            return this;
        }

    }
}
