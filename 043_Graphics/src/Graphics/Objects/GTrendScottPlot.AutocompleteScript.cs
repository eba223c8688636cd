/*
 * Produces browser-side JavaScript, as one string, that attaches a case-insensitive
 * prefix-matching autocomplete dropdown to the page element with id "tagname". The candidates come
 * from the entries of TagManager.TagsMap, and ITag entries are listed with a leading "@". The C#
 * code only concatenates text, and all of the behavior runs in the browser once the document is
 * ready. The same script injects the CSS that gives the dropdown and its highlighted row their
 * look.
 */
using System.Collections.Generic;
using Kernel.Tag;

namespace Graphics.Objects {
    public partial class GTrendScottPlot : AbstractGObjectWithoutAction, IEventHandler {
        /// <summary>
        /// Returns bare script text with no enclosing script element, so the caller has to embed
        /// it. The text uses jQuery's $(document).ready, so jQuery must already be loaded on the
        /// page.
        /// </summary>
        private string BuildAutocompleteScript()
        {
            string script = "";
            script += "\n";
            script += "\t$(document).ready(function () {";
            script += "\n";
            // currentFocus is closed over and shared by the input and keydown handlers and by
            // addActive. It holds the index of the highlighted row, and -1 means no row is
            // highlighted.
            script += "\t\tfunction autocomplete(inp, arr) {";
            script += "\n";
            script += "\t\t\tvar currentFocus;";
            script += "\n";
            script += "\t\t\tinp.addEventListener(\"input\", function (e) {";
            script += "\n";
            script += "\t\t\t\tvar a, b, i, val = this.value;";
            script += "\n";
            // Every keystroke first removes existing lists and then rebuilds one from scratch.
            // Without this step, dropdowns would pile up under the input.
            script += "\t\t\t\tcloseAllLists();";
            script += "\n";
            // An empty input leaves no list open, because the list was already closed on the line
            // before.
            script += "\t\t\t\tif (!val) { return false; }";
            script += "\n";
            // Resetting to -1 means Enter does nothing until an arrow key picks a row.
            script += "\t\t\t\tcurrentFocus = -1;";
            script += "\n";
            script += "\t\t\t\ta = document.createElement(\"DIV\");";
            script += "\n";
            // The list's id is the input's id followed by "autocomplete-list". The keydown handler
            // looks the list up by this same id, so the two must stay identical.
            script += "\t\t\t\ta.setAttribute(\"id\", this.id + \"autocomplete-list\");";
            script += "\n";
            script += "\t\n";
            script += "\t\t\t\ta.setAttribute(\"class\", \"autocomplete-items\");";
            script += "\n";
            script += "\t\t\t\tthis.parentNode.appendChild(a);";
            script += "\n";
            script += "\t\t\t\tfor (i = 0; i < arr.length; i++) {";
            script += "\n";
            // Compares the candidate's first val.length characters with the typed text, ignoring
            // case. For example, "te" matches "Temp1" because both give "TE". ITag candidates
            // begin with "@", so they only match once "@" has been typed.
            script += "\t\t\t\t\tif (arr[i].substr(0, val.length).toUpperCase() == val.toUpperCase()) {";
            script += "\n";
            script += "\t\t\t\t\t\tb = document.createElement(\"DIV\");";
            script += "\n";
            // The matched prefix is shown bold and the remainder plain. The full candidate is
            // stored in a hidden input so the click handler copies the exact string, not the
            // rendered HTML.
            script += "\t\t\t\t\t\tb.innerHTML = \"<strong>\" + arr[i].substr(0, val.length) + \"</strong>\";";
            script += "\n";
            script += "\t\t\t\t\t\tb.innerHTML += arr[i].substr(val.length);";
            script += "\n";
            script += "\t\t\t\t\t\tb.innerHTML += \"<input type='hidden' value='\" + arr[i] + \"'>\";";
            script += "\n";
            script += "\t\t\t\t\t\tb.addEventListener(\"click\", function (e) {";
            script += "\n";
            script += "\t\t\t\t\t\t\tinp.value = this.getElementsByTagName(\"input\")[0].value;";
            script += "\n";
            script += "\t\t\t\t\t\t\tcloseAllLists();";
            script += "\n";
            script += "\t\t\t\t\t\t});";
            script += "\n";
            script += "\t\t\t\t\t\ta.appendChild(b);";
            script += "\n";
            script += "\t\t\t\t\t}";
            script += "\n";
            script += "\t\t\t\t}";
            script += "\n";
            script += "\t\t\t});";
            script += "\n";
            script += "\t\t\tinp.addEventListener(\"keydown\", function (e) {";
            script += "\n";
            script += "\t\t\t\tvar x = document.getElementById(this.id + \"autocomplete-list\");";
            script += "\n";
            script += "\t\t\t\tif (x) x = x.getElementsByTagName(\"div\");";
            script += "\n";
            // keyCode 40 is the down arrow, 38 is the up arrow and 13 is Enter. Enter's default
            // action is suppressed so it does not submit a surrounding form.
            script += "\t\t\t\tif (e.keyCode == 40) {";
            script += "\n";
            script += "\t\t\t\t\tcurrentFocus++;";
            script += "\n";
            script += "\t\t\t\t\taddActive(x);";
            script += "\n";
            script += "\t\t\t\t} else if (e.keyCode == 38) {";
            script += "\n";
            script += "\t\t\t\t\tcurrentFocus--;";
            script += "\n";
            script += "\t\t\t\t\taddActive(x);";
            script += "\n";
            script += "\t\t\t\t} else if (e.keyCode == 13) {";
            script += "\n";
            script += "\t\t\t\t\te.preventDefault();";
            script += "\n";
            script += "\t\t\t\t\tif (currentFocus > -1) {";
            script += "\n";
            // Enter on a highlighted row fires that row's click handler, so keyboard selection and
            // mouse selection share one path.
            script += "\t\t\t\t\t\tif (x) x[currentFocus].click();";
            script += "\n";
            script += "\t\t\t\t\t}";
            script += "\n";
            script += "\t\t\t\t}";
            script += "\n";
            script += "\t\t\t});";
            script += "\n";
            script += "\t\t\tfunction addActive(x) {";
            script += "\n";
            script += "\t\t\t\tif (!x) return false;";
            script += "\n";
            script += "\t\t\t\tremoveActive(x);";
            script += "\n";
            // Focus wraps at both ends. With 3 rows, pressing down at index 2 gives 3, which
            // becomes 0. Pressing up at index 0 gives -1, which becomes 2.
            script += "\t\t\t\tif (currentFocus >= x.length) currentFocus = 0;";
            script += "\n";
            script += "\t\t\t\tif (currentFocus < 0) currentFocus = (x.length - 1);";
            script += "\n";
            script += "\t\t\t\tx[currentFocus].classList.add(\"autocomplete-active\");";
            script += "\n";
            script += "\t\n";
            script += "\t\t\t}";
            script += "\n";
            script += "\t\t\tfunction removeActive(x) {";
            script += "\n";
            script += "\t\t\t\tfor (var i = 0; i < x.length; i++) {";
            script += "\n";
            script += "\t\t\t\t\tx[i].classList.remove(\"autocomplete-active\");";
            script += "\n";
            script += "\t\t\t\t}";
            script += "\n";
            script += "\t\t\t}";
            script += "\n";
            script += "\t\t\tfunction closeAllLists(elmnt) {";
            script += "\n";
            script += "\t\t\t\tvar x = document.getElementsByClassName(\"autocomplete-items\");";
            script += "\n";
            script += "\t\t\t\tfor (var i = 0; i < x.length; i++) {";
            script += "\n";
            // Removes every dropdown except the one that is elmnt, and removes none when elmnt is
            // the input itself. The input handler calls it with no argument, so elmnt is undefined
            // and every list goes.
            script += "\t\t\t\t\tif (elmnt != x[i] && elmnt != inp) {";
            script += "\n";
            script += "\t\t\t\t\t\tx[i].parentNode.removeChild(x[i]);";
            script += "\n";
            script += "\t\t\t\t\t}";
            script += "\n";
            script += "\t\t\t\t}";
            script += "\n";
            script += "\t\t\t}";
            script += "\n";
            // A click anywhere else on the page closes the lists. A click inside the input keeps
            // them open.
            script += "\t\t\tdocument.addEventListener(\"click\", function (e) {";
            script += "\n";
            script += "\t\t\t\tcloseAllLists(e.target);";
            script += "\n";
            script += "\t\t\t});";
            script += "\n";
            script += "\t\t}";
            script += "\n";
            script += "\t\tvar tagstoSearch = [";
            // Each map entry becomes one quoted JavaScript string, using the AtomicName of its
            // value after a cast to AbstractTypeString. A trailing comma after the last element is
            // allowed in JavaScript array literals.
            foreach (KeyValuePair<string, object> pair in TagManager.TagsMap) {
                string t = ((AbstractTypeString)pair.Value).AtomicName;
                if (pair.Value is Kernel.Tag.ITag) {
                    // ITag values get the "@" prefix. The continue keeps them from also being
                    // added a second time without it.
                    script += "\"@" + t + "\",\t";
                    continue;
                }
                script += "\"" + t + "\",\t";
            }
            script += "];";
            script += "\n";
            // Runs once at document ready, so an element with id "tagname" has to exist by then.
            // Inputs added to the page later are not wired.
            script += "\t\tautocomplete(document.getElementById(\"tagname\"), tagstoSearch);";
            script += "\n";
            // The class names styled here must match the ones the script assigns:
            // autocomplete-items and autocomplete-active.
            script += "\t\tvar style = document.createElement('style');";
            script += "\n";
            script += "\t\tstyle.innerHTML = `";
            script += "\n";
            script += "\t\t\t.autocomplete-items {";
            script += "\n";
            script += "\t\t\t\tbackground-color: white;";
            script += "\n";
            script += "\t\t\t\tborder: 1px solid #d4d4d4;";
            script += "\n";
            script += "\t\t\t\tborder-bottom: none;";
            script += "\n";
            script += "\t\t\t\tborder-top: none;";
            script += "\n";
            script += "\t\t\t\tz-index: 99;";
            script += "\n";
            script += "\t\t\t\ttop: 100%;";
            script += "\n";
            script += "\t\t\t\tleft: 0;";
            script += "\n";
            script += "\t\t\t\tright: 0;";
            script += "\n";
            script += "\t\t\t\twidth: 500px; ";
            script += "\n";
            script += "\t\t\t\t\tmin-height: 100px;";
            script += "\n";
            script += "\t\t\t\tmax-height: 200px;";
            script += "\n";
            // Together with max-height, this makes long candidate lists scroll inside the dropdown
            // rather than growing the page.
            script += "\t\t\t\toverflow-y: scroll;";
            script += "\n";
            script += "\t\t\t}";
            script += "\n";
            script += "\t";
            script += "\n";
            script += "\t\t\t.autocomplete-items div {";
            script += "\n";
            script += "\t\t\t\tpadding: 8px;";
            script += "\n";
            script += "\t\t\t\tcursor: pointer;";
            script += "\n";
            script += "\t\t\t\tbackground-color: #fff;";
            script += "\n";
            script += "\t\t\t\tborder-bottom: 1px solid #d4d4d4;";
            script += "\n";
            script += "\t\t\t\tfont-size: 12px;";
            script += "\n";
            script += "\t\t\t}";
            script += "\n";
            script += "\t";
            script += "\n";
            script += "\t\t\t.autocomplete-items div:hover {";
            script += "\n";
            script += "\t\t\t\tbackground-color: #e9e9e9;";
            script += "\n";
            script += "\t\t\t}";
            script += "\n";
            script += "\t";
            script += "\n";
            // The !important lets the highlight override the white background that the
            // autocomplete-items div rule sets.
            script += "\t\t\t.autocomplete-active {";
            script += "\n";
            script += "\t\t\t\tbackground-color: DodgerBlue !important;";
            script += "\n";
            script += "\t\t\t\tcolor: #ffffff;";
            script += "\n";
            script += "\t\t\t}";
            script += "\n";
            script += "\t\t`;";
            script += "\n";
            script += "\t\tdocument.head.appendChild(style);";
            script += "\n";
            script += "\t});";

            // Only the finished text is returned; nothing is cached, so TagsMap is read again on
            // every call.
            return script;
        }
    }
}
