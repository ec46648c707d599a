/*
 * Builds each hosted login page as one complete HTML string, with no state kept between calls.
 * RenderLogin, RenderMfa and RenderError each prepare a title, an info line, an optional error and
 * a body, then hand them to page. page wraps them in a fixed document with inline styles, the
 * logo, an optional alert box and a footer holding the assembly's file version. Every submit
 * button posts a field named "action", and only the pressed button's value is sent, so the handler
 * can tell login, single sign-on, verify and cancel apart. A hidden field echoes the serialized
 * request or challenge token on each post, and caller text is HTML-encoded before it is placed in
 * the markup.
 */
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reflection;

namespace Renraro.Authentication.OAuth
{
    /// <summary>
    /// The hosted login page: a single server-rendered document, no script, no external resources
    /// and no dependency outside this assembly.
    /// 
    /// All interaction is ordinary HTML form posts.
    /// </summary>
    public static class OAuthLoginPage
    {
        /// <summary>Strict, self-contained: the page loads nothing and runs nothing, so it allows exactly nothing.</summary>
        public const string ContentSecurityPolicy = "default-src 'none'; style-src 'unsafe-inline'; base-uri 'none'; frame-ancestors 'none'";

        /// <summary>Arrow into a door: log in.</summary>
        private const string LoginIcon = "<svg class=\"icon\" viewBox=\"0 0 32 32\" aria-hidden=\"true\" focusable=\"false\"><path d=\"" +
            "M26,30H14a2,2,0,0,1-2-2V25h2v3H26V4H14V7H12V4a2,2,0,0,1,2-2H26a2,2,0,0,1,2,2V28A2,2,0,0,1,26,30Z\"/>" +
            "<path d=\"M14.59 20.59 18.17 17 4 17 4 15 18.17 15 14.59 11.41 16 10 22 16 16 22 14.59 20.59z\"/></svg>";

        /// <summary>The product logo shown in the card header.</summary>
        private const string Logo = "<svg role=\"img\" aria-label=\"Renraro\" width=\"209\" height=\"64\" viewBox=\"0 0 209 64\" fill=\"none\" xmlns=\"http://www.w3.org/2000/svg\">\r\n" +
            "<path fill-rule=\"evenodd\" clip-rule=\"evenodd\" d=\"M31.4199 44.1556C32.1676 47.0668 32.3005 50.0998 31.8103 53.0643C31.3201 56.0289 30.2173 58.8609 28.5712 61.3826C28.1954 61.9583 27.7932 62.5149 27.3661 63.051C23.1108 62.416 19.615 60.9299 18.6961 60.4965C19.9365 59.5423 21.0081 58.386 21.864 57.0748C22.9115 55.4701 23.6132 53.6679 23.9252 51.7814C24.2372 49.8949 24.1526 47.9648 23.6768 46.1122C23.201 44.2597 22.3443 42.5247 21.1604 41.0162C19.9765 39.5076 18.491 38.2582 16.7971 37.3462C15.1033 36.4342 13.2376 35.8793 11.3173 35.7165C9.39702 35.5537 7.46352 35.7864 5.63818 36.4C3.93304 36.9732 2.35668 37.8672 0.994965 39.0319C0.138336 36.1617 0.138337 32.6941 0.177923 30.1021C1.11058 29.6323 2.07809 29.2281 3.07353 28.8935C5.94191 27.9293 8.98027 27.5636 11.9979 27.8195C15.0155 28.0753 17.9472 28.9472 20.609 30.3804C23.2708 31.8135 25.6051 33.777 27.4656 36.1475C29.326 38.518 30.6723 41.2445 31.4199 44.1556Z\" fill=\"currentColor\"/>\r\n" +
            "<path d=\"M16.1194 49.5367C16.1194 52.8197 13.4364 55.481 10.1266 55.481C6.81687 55.481 4.13379 52.8197 4.13379 49.5367C4.13379 46.2537 6.81687 43.5923 10.1266 43.5923C13.4364 43.5923 16.1194 46.2537 16.1194 49.5367Z\" fill=\"#FF902E\"/>\r\n" +
            "<path fill-rule=\"evenodd\" clip-rule=\"evenodd\" d=\"M19.8071 2.41299C25.6473 0.0134729 32.074 -0.613999 38.2739 0.609275C44.4738 1.83258 50.1693 4.85229 54.6392 9.28603C59.1088 13.7198 62.153 19.3688 63.3862 25.5185C64.6194 31.6682 63.986 38.0429 61.5669 43.8358C59.1478 49.6287 55.0513 54.5798 49.7954 58.0634C45.8575 60.6733 41.4012 62.3718 36.7554 63.0595C36.7276 63.0636 36.6992 63.0681 36.6714 63.0722C37.8109 61.0691 38.6295 58.5235 39.103 56.6337L39.0864 56.6298C40.1657 52.2738 40.2365 47.7318 39.2944 43.3446C38.3524 38.9576 36.422 34.8384 33.647 31.2968C30.8719 27.7552 27.3244 24.8828 23.271 22.8944C19.4707 21.0302 15.3178 19.9889 11.0874 19.8349C7.42991 19.8186 5.52966 19.9337 1.99756 20.8778C2.86926 18.4978 4.03018 16.2173 5.46338 14.0897C8.97537 8.87625 13.967 4.81251 19.8071 2.41299ZM36.7153 8.38271C32.0654 7.46525 27.2449 7.9356 22.8647 9.73525C21.0077 10.4983 19.2655 11.4866 17.6733 12.6688C20.8317 13.3166 23.9039 14.3629 26.813 15.7899C31.9475 18.3086 36.4405 21.9474 39.9556 26.4335C43.4706 30.9196 45.9166 36.1371 47.1099 41.6942C47.662 44.2658 47.9388 46.8793 47.9419 49.4921C50.6489 47.111 52.7897 44.1441 54.1851 40.8026C55.9994 36.4579 56.4743 31.6767 55.5493 27.0644C54.6244 22.452 52.3412 18.2149 48.9888 14.8895C45.6365 11.5644 41.3651 9.30022 36.7153 8.38271Z\" fill=\"currentColor\"/>\r\n" +
            "<path d=\"M78.2756 45V18.8182H88.6051C90.5909 18.8182 92.2827 19.1974 93.6804 19.956C95.0781 20.706 96.1435 21.75 96.8764 23.0881C97.6179 24.4176 97.9886 25.9517 97.9886 27.6903C97.9886 29.429 97.6136 30.9631 96.8636 32.2926C96.1136 33.6222 95.027 34.6577 93.6037 35.3991C92.1889 36.1406 90.4759 36.5114 88.4645 36.5114H81.8807V32.0753H87.5696C88.6349 32.0753 89.5128 31.892 90.2031 31.5256C90.902 31.1506 91.4219 30.6349 91.7628 29.9787C92.1122 29.3139 92.2869 28.5511 92.2869 27.6903C92.2869 26.821 92.1122 26.0625 91.7628 25.4148C91.4219 24.7585 90.902 24.2514 90.2031 23.8935C89.5043 23.527 88.6179 23.3438 87.544 23.3438H83.8111V45H78.2756ZM110.834 45.3835C108.814 45.3835 107.076 44.9744 105.618 44.1562C104.17 43.3295 103.053 42.1619 102.269 40.6534C101.485 39.1364 101.093 37.3423 101.093 35.2713C101.093 33.2514 101.485 31.4787 102.269 29.9531C103.053 28.4276 104.157 27.2386 105.58 26.3864C107.012 25.5341 108.691 25.108 110.617 25.108C111.912 25.108 113.118 25.3168 114.235 25.7344C115.36 26.1435 116.34 26.7614 117.175 27.5881C118.019 28.4148 118.675 29.4545 119.144 30.7074C119.613 31.9517 119.847 33.4091 119.847 35.0795V36.5753H103.266V33.2003H114.721C114.721 32.4162 114.55 31.7216 114.209 31.1165C113.868 30.5114 113.395 30.0384 112.79 29.6974C112.194 29.348 111.499 29.1733 110.707 29.1733C109.88 29.1733 109.147 29.3651 108.508 29.7486C107.877 30.1236 107.383 30.6307 107.025 31.2699C106.667 31.9006 106.483 32.6037 106.475 33.3793V36.5881C106.475 37.5597 106.654 38.3991 107.012 39.1065C107.378 39.8139 107.894 40.3594 108.559 40.7429C109.224 41.1264 110.012 41.3182 110.924 41.3182C111.529 41.3182 112.083 41.233 112.586 41.0625C113.089 40.892 113.519 40.6364 113.877 40.2955C114.235 39.9545 114.508 39.5369 114.695 39.0426L119.732 39.375C119.476 40.5852 118.952 41.642 118.16 42.5455C117.376 43.4403 116.361 44.1392 115.117 44.642C113.881 45.1364 112.454 45.3835 110.834 45.3835ZM124.121 45V25.3636H129.401V28.7898H129.605C129.963 27.571 130.564 26.6506 131.408 26.0284C132.252 25.3977 133.223 25.0824 134.323 25.0824C134.596 25.0824 134.89 25.0994 135.205 25.1335C135.52 25.1676 135.797 25.2145 136.036 25.2741V30.1065C135.78 30.0298 135.427 29.9616 134.975 29.902C134.523 29.8423 134.11 29.8125 133.735 29.8125C132.934 29.8125 132.218 29.9872 131.587 30.3366C130.965 30.6776 130.471 31.1548 130.104 31.7685C129.746 32.3821 129.567 33.0895 129.567 33.8906V45H124.121ZM151.116 25.3636V29.4545H138.996V25.3636H151.116ZM141.77 45V23.9446C141.77 22.5213 142.047 21.3409 142.601 20.4034C143.164 19.4659 143.931 18.7628 144.903 18.294C145.874 17.8253 146.978 17.5909 148.214 17.5909C149.049 17.5909 149.812 17.6548 150.502 17.7827C151.201 17.9105 151.721 18.0256 152.062 18.1278L151.09 22.2188C150.877 22.1506 150.613 22.0866 150.297 22.027C149.991 21.9673 149.675 21.9375 149.351 21.9375C148.55 21.9375 147.992 22.125 147.677 22.5C147.361 22.8665 147.204 23.3821 147.204 24.0469V45H141.77ZM155.163 45V25.3636H160.609V45H155.163ZM157.898 22.8324C157.089 22.8324 156.394 22.5639 155.815 22.027C155.244 21.4815 154.958 20.8295 154.958 20.071C154.958 19.321 155.244 18.6776 155.815 18.1406C156.394 17.5952 157.089 17.3224 157.898 17.3224C158.708 17.3224 159.398 17.5952 159.969 18.1406C160.549 18.6776 160.839 19.321 160.839 20.071C160.839 20.8295 160.549 21.4815 159.969 22.027C159.398 22.5639 158.708 22.8324 157.898 22.8324ZM174.563 45.3835C172.578 45.3835 170.86 44.9616 169.411 44.1179C167.971 43.2656 166.859 42.081 166.075 40.5639C165.291 39.0384 164.899 37.2699 164.899 35.2585C164.899 33.2301 165.291 31.4574 166.075 29.9403C166.859 28.4148 167.971 27.2301 169.411 26.3864C170.86 25.5341 172.578 25.108 174.563 25.108C176.549 25.108 178.262 25.5341 179.703 26.3864C181.151 27.2301 182.268 28.4148 183.052 29.9403C183.836 31.4574 184.228 33.2301 184.228 35.2585C184.228 37.2699 183.836 39.0384 183.052 40.5639C182.268 42.081 181.151 43.2656 179.703 44.1179C178.262 44.9616 176.549 45.3835 174.563 45.3835ZM174.589 41.1648C175.492 41.1648 176.247 40.9091 176.852 40.3977C177.457 39.8778 177.913 39.1705 178.22 38.2756C178.535 37.3807 178.693 36.3622 178.693 35.2202C178.693 34.0781 178.535 33.0597 178.22 32.1648C177.913 31.2699 177.457 30.5625 176.852 30.0426C176.247 29.5227 175.492 29.2628 174.589 29.2628C173.677 29.2628 172.91 29.5227 172.288 30.0426C171.674 30.5625 171.21 31.2699 170.894 32.1648C170.588 33.0597 170.434 34.0781 170.434 35.2202C170.434 36.3622 170.588 37.3807 170.894 38.2756C171.21 39.1705 171.674 39.8778 172.288 40.3977C172.91 40.9091 173.677 41.1648 174.589 41.1648ZM193.935 33.6477V45H188.489V25.3636H193.68V28.8281H193.91C194.345 27.6861 195.073 26.7827 196.096 26.1179C197.119 25.4446 198.359 25.108 199.816 25.108C201.18 25.108 202.369 25.4062 203.383 26.0028C204.397 26.5994 205.185 27.4517 205.748 28.5597C206.31 29.6591 206.592 30.9716 206.592 32.4972V45H201.146V33.4688C201.154 32.267 200.847 31.3295 200.225 30.6562C199.603 29.9744 198.746 29.6335 197.656 29.6335C196.923 29.6335 196.275 29.7912 195.712 30.1065C195.158 30.4219 194.724 30.8821 194.408 31.4872C194.102 32.0838 193.944 32.804 193.935 33.6477Z\" fill=\"currentColor\"/>\r\n" +
            "</svg>";

        /// <param name="formAction">The login route, resolved from the host the browser is using.</param>
        /// <param name="requestToken">The authorization request, serialized. Posted back so the authorize step survives the round trips.</param>
        public static string RenderLogin(string formAction, string clientName, string requestToken, string userName, string error, bool showMicrosoftLogin = false)
        {
            // A null, empty or whitespace-only client name becomes a generic label, so "  " shows
            // as "An application". The label starts the info sentence, which is why it is
            // capitalized here and lower case in RenderMfa.
            var clientLabel = string.IsNullOrWhiteSpace(clientName) ? "An application" : clientName;
            // The single sign-on button posts the same form with action=entra. It carries
            // formnovalidate, so the browser skips the required username check and the post goes
            // through with the field empty. When the flag is false, the empty string adds no
            // markup.
            var entraButton = showMicrosoftLogin
                ? "\r\n    <button type=\"submit\" name=\"action\" value=\"entra\" class=\"tertiary\" formnovalidate>Log in with single sign-on (SSO)</button>"
                : "";

            // Both formAction and requestToken are encoded because they sit inside double-quoted
            // attributes. For example, a quote in the token becomes &quot; and cannot end the
            // value early. Autofocus depends on userName: when it is empty the username field gets
            // focus, and when a name is echoed back after a failed attempt the password field gets
            // it. The password is never written back into the page. Cancel, like single sign-on,
            // uses formnovalidate so it can post with an empty username.
            var form =
                "<form method=\"post\" action=\"" + encode(formAction) + "\" autocomplete=\"on\">\r\n" +
                "  <input type=\"hidden\" name=\"request\" value=\"" + encode(requestToken) + "\">\r\n" +
                "  <div class=\"fields\">\r\n" +
                "    <div class=\"field\">\r\n" +
                "      <label for=\"username\">Username</label>\r\n" +
                "      <input id=\"username\" name=\"username\" type=\"text\" autocomplete=\"username\" required value=\"" + encode(userName ?? "") + "\"" + (string.IsNullOrEmpty(userName) ? " autofocus" : "") + ">\r\n" +
                "    </div>\r\n" +
                "    <div class=\"field\">\r\n" +
                "      <label for=\"password\">Password</label>\r\n" +
                "      <input id=\"password\" name=\"password\" type=\"password\" autocomplete=\"current-password\"" + (string.IsNullOrEmpty(userName) ? "" : " autofocus") + ">\r\n" +
                "    </div>\r\n" +
                "  </div>\r\n" +
                "  <div class=\"buttons\">\r\n" +
                "    <button type=\"submit\" name=\"action\" value=\"login\" class=\"primary\">Log in" + LoginIcon + "</button>" + entraButton + "\r\n" +
                "    <button type=\"submit\" name=\"action\" value=\"cancel\" class=\"ghost\" formnovalidate>Cancel</button>\r\n" +
                "  </div>\r\n" +
                "</form>";

            // The info fragment is inserted into the page as raw HTML, so only the encoded client
            // label goes inside the strong tag. The error is passed through unencoded because page
            // encodes it when it builds the alert.
            return page("Log in",
                info("<strong>" + encode(clientLabel) + "</strong> wants to access Renraro on your behalf, with your permissions."),
                error, form);
        }

        /// <param name="challengeToken">The surviving MFA challenge, serialized. Carries one sign in attempt and nothing else.</param>
        public static string RenderMfa(string formAction, string clientName, string challengeToken, string error)
        {
            // This label sits in the middle of the info sentence, so the fallback is lower case:
            // an empty name reads "for the application".
            var clientLabel = string.IsNullOrWhiteSpace(clientName) ? "the application" : clientName;
            // The hidden "mfa" field carries the challenge token back on each post, much as
            // "request" does on the login form. Autocomplete is off for the form, but the code
            // input asks for one-time-code, so browsers can still offer a received code. The
            // digits-only pattern, the required attribute and the 10-character maximum are checked
            // in the browser only, and not on cancel, which has formnovalidate. The helper text is
            // tied to the input through aria-describedby, so assistive technology reads it with
            // the field.
            var form =
                "<form method=\"post\" action=\"" + encode(formAction) + "\" autocomplete=\"off\">\r\n" +
                "  <input type=\"hidden\" name=\"mfa\" value=\"" + encode(challengeToken) + "\">\r\n" +
                "  <div class=\"fields\">\r\n" +
                "    <div class=\"field\">\r\n" +
                "      <label for=\"code\">Sign in code</label>\r\n" +
                "      <input id=\"code\" name=\"code\" type=\"text\" inputmode=\"numeric\" pattern=\"[0-9]*\" autocomplete=\"one-time-code\" maxlength=\"10\" required autofocus aria-describedby=\"code-helper\">\r\n" +
                "      <p id=\"code-helper\" class=\"helper\">Enter the sign in code found in your e-mail. You can also use a backup code.</p>\r\n" +
                "    </div>\r\n" +
                "  </div>\r\n" +
                "  <div class=\"buttons\">\r\n" +
                "    <button type=\"submit\" name=\"action\" value=\"verify\" class=\"primary\">Log in" + LoginIcon + "</button>\r\n" +
                "    <button type=\"submit\" name=\"action\" value=\"cancel\" class=\"ghost\" formnovalidate>Cancel</button>\r\n" +
                "  </div>\r\n" +
                "</form>";

            // The page title is "Log in", the same as on the password step, so the window title
            // does not change between the two steps. The info line names the client the sign-in is
            // for.
            return page("Log in",
                info("Finish logging in to Renraro for <strong>" + encode(clientLabel) + "</strong>."),
                error, form);
        }

        /// <summary>
        /// This page has no form, so it posts nothing back and carries no token.
        /// </summary>
        public static string RenderError(string message)
        {
            // A null infoHtml adds nothing when concatenated, so the title has no info paragraph
            // under it. The message takes the error path, which encodes it and shows it in the
            // role=alert box. A null or empty message shows only the title and the closing hint.
            return page("Log in failed", null, message, info("You can close this window."));
        }

        /// <summary>
        /// This wraps its argument without encoding it. Any untrusted part must already be encoded
        /// by the caller, as RenderLogin and RenderMfa do with the client label.
        /// </summary>
        private static string info(string html)
        {
            // The info class sets margin to zero and uses the secondary text colour. Strong text
            // inside it is styled in the primary colour.
            return "<p class=\"info\">" + html + "</p>";
        }

        /// <summary>
        /// The title and the error are encoded here, while infoHtml and body are inserted exactly
        /// as given. The title is used twice: in the title element with the product suffix, so "Log
        /// in" becomes "Log in - " plus the name, and plain in the h1.
        /// </summary>
        private static string page(string title, string infoHtml, string error, string body)
        {
            // An empty error produces no alert element, but the line that would hold it is still
            // emitted as indentation. The alert style uses white-space: pre-wrap, so line breaks
            // inside the error text show as written.
            var alert = string.IsNullOrEmpty(error)
                ? ""
                : "<div class=\"card__message\"><p class=\"alert\" role=\"alert\">" + encode(error) + "</p></div>";

            // All styling is one inline style block and the logo and icon are inline SVG. That
            // matches the ContentSecurityPolicy constant, which allows inline style and blocks
            // everything else, so adding a script or an external stylesheet or image would be
            // refused by a browser enforcing that policy. Colours are custom properties on :root.
            // The prefers-color-scheme dark block overrides the same variable names, so the other
            // rules need no dark-mode variants. The card body uses flex: 1, and the fixed top
            // margin on the buttons holds them below the fields on every page.
            return "<!DOCTYPE html>\r\n" +
                "<html lang=\"en\">\r\n" +
                "<head>\r\n" +
                "<meta charset=\"utf-8\">\r\n" +
                "<meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">\r\n" +
                "<meta name=\"robots\" content=\"noindex\">\r\n" +
                "<title>" + encode(title) + " - Renraro</title>\r\n" +
                "<style>\r\n" +
                "  :root { color-scheme: light dark;\r\n" +
                "    --background: #f4f4f5; --layer: #ffffff; --field: #f4f4f5; --field-hover: #ececee; --border-strong: #929296;\r\n" +
                "    --text-primary: #141416; --text-secondary: #49494b; --text-helper: #6c6c6f; --focus: #141416; --focus-inset: #ffffff; --interactive: #fb7704;\r\n" +
                "    --button-primary: #1e1e1f; --button-primary-hover: #49494b; --button-primary-active: #6c6c6f; --text-on-button: #ffffff;\r\n" +
                "    --ghost-hover: rgba(146, 146, 150, 0.12); --alert-text: #cc4e00; --alert-background: #ffeee0; }\r\n" +
                "  @media (prefers-color-scheme: dark) { :root {\r\n" +
                "    --background: #1e1e1f; --layer: #2d2d2e; --field: #49494b; --field-hover: #6c6c6f; --border-strong: #929296;\r\n" +
                "    --text-primary: #f4f4f5; --text-secondary: #d2d2d5; --text-helper: #bebec0; --focus: #ffffff; --focus-inset: #141416; --interactive: #ff902e;\r\n" +
                "    --button-primary: #f4f4f5; --button-primary-hover: #d2d2d5; --button-primary-active: #bebec0; --text-on-button: #141416;\r\n" +
                "    --ghost-hover: rgba(146, 146, 150, 0.32); --alert-text: #ff902e; --alert-background: rgba(204, 78, 0, 0.16); } }\r\n" +
                "  * { box-sizing: border-box; }\r\n" +
                "  body { margin: 0; min-height: 100vh; display: flex; align-items: center; justify-content: center; padding: 16px;\r\n" +
                "         background: var(--background); color: var(--text-primary);\r\n" +
                "         font-family: Inter, \"Segoe UI\", -apple-system, Roboto, \"Helvetica Neue\", Arial, sans-serif; font-size: 0.875rem; line-height: 1.125rem; letter-spacing: 0.16px; }\r\n" +
                "  .card { display: flex; flex-direction: column; gap: 1.5rem; width: 26rem; max-width: 100%; min-height: 30.8rem; background: var(--layer);\r\n" +
                "          box-shadow: 2px 2px 50px 0 rgba(0, 0, 0, 0.1), 40px -40px 240px 0 color-mix(in srgb, var(--interactive) 20%, transparent); }\r\n" +
                "  .card__header { display: flex; align-items: center; padding: 1.5rem; color: var(--text-primary); }\r\n" +
                "  .card__header svg { display: block; height: 64px; width: auto; max-width: 100%; }\r\n" +
                "  .card__title, .card__message { padding-inline: 1.5rem; }\r\n" +
                "  h1 { margin: 0 0 0.5rem; font-size: 2rem; font-weight: 400; line-height: 2.5rem; letter-spacing: 0; }\r\n" +
                "  .info { margin: 0; color: var(--text-secondary); }\r\n" +
                "  .info strong { font-weight: 600; color: var(--text-primary); }\r\n" +
                "  .alert { margin: 0; padding: 0.75rem; color: var(--alert-text); background: var(--alert-background); border: 1px solid var(--alert-text); white-space: pre-wrap; }\r\n" +
                "  .card__body { flex: 1; padding-inline: 1.5rem; display: flex; flex-direction: column; }\r\n" +
                "  form { display: flex; flex-direction: column; flex: 1; }\r\n" +
                "  .fields { display: flex; flex-direction: column; gap: 1.5rem; }\r\n" +
                "  label { display: block; margin-bottom: 0.5rem; color: var(--text-secondary); font-size: 0.75rem; line-height: 1rem; letter-spacing: 0.32px; }\r\n" +
                "  input { display: block; width: 100%; height: 2.5rem; padding: 0 1rem; margin: 0; font: inherit; color: var(--text-primary); background: var(--field);\r\n" +
                "          border: 0; border-bottom: 1px solid var(--border-strong); border-radius: 0; outline: 2px solid transparent; outline-offset: -2px; }\r\n" +
                "  input:hover { background: var(--field-hover); }\r\n" +
                "  input:focus { outline-color: var(--focus); }\r\n" +
                "  .helper { margin: 0.25rem 0 0; color: var(--text-helper); font-size: 0.75rem; line-height: 1rem; letter-spacing: 0.32px; }\r\n" +
                "  .buttons { display: flex; flex-direction: column; gap: 1rem; margin-top: 4rem; }\r\n" +
                "  button { display: flex; align-items: center; justify-content: space-between; width: 100%; min-height: 3rem; padding: 0.875rem 1rem; margin: 0;\r\n" +
                "           font: inherit; text-align: left; cursor: pointer; border: 1px solid transparent; border-radius: 0; }\r\n" +
                "  button:focus-visible { outline: none; border-color: var(--focus); box-shadow: inset 0 0 0 1px var(--focus), inset 0 0 0 2px var(--focus-inset); }\r\n" +
                "  button.primary { background: var(--button-primary); color: var(--text-on-button); }\r\n" +
                "  button.primary:hover { background: var(--button-primary-hover); }\r\n" +
                "  button.primary:active { background: var(--button-primary-active); }\r\n" +
                "  button.tertiary { background: transparent; color: var(--button-primary); border-color: var(--button-primary); }\r\n" +
                "  button.tertiary:hover { background: var(--button-primary); color: var(--text-on-button); }\r\n" +
                "  button.ghost { background: transparent; color: var(--text-primary); }\r\n" +
                "  button.ghost:hover { background: var(--ghost-hover); }\r\n" +
                "  .icon { width: 16px; height: 16px; flex: none; fill: currentColor; margin-left: 1rem; }\r\n" +
                "  .card__footer { padding: 0 1.5rem 1.5rem; color: var(--text-helper); font-size: 0.75rem; line-height: 1rem; letter-spacing: 0.32px; }\r\n" +
                "</style>\r\n" +
                "</head>\r\n" +
                "<body>\r\n" +
                "<main class=\"card\">\r\n" +
                "  <div class=\"card__header\">" + Logo + "</div>\r\n" +
                "  <div class=\"card__title\"><h1>" + encode(title) + "</h1>" + infoHtml + "</div>\r\n" +
                "  " + alert + "\r\n" +
                "  <div class=\"card__body\">\r\n" +
                body + "\r\n" +
                "  </div>\r\n" +
                "  <div class=\"card__footer\">" + encode(getVersionText()) + "</div>\r\n" +
                "</main>\r\n" +
                "</body>\r\n" +
                "</html>";
        }

        /// <summary>The product name followed by the assembly's file version, or the product name alone when there is none.</summary>
        private static string getVersionText()
        {
            // The file version is read from the assembly's location on disk each time a page is
            // rendered. Nothing is cached, so every render reads the file's version metadata
            // again.
            var version = FileVersionInfo.GetVersionInfo(typeof(OAuthLoginPage).Assembly.Location).FileVersion;
            return string.IsNullOrEmpty(version) ? "Renraro" : "Renraro " + version;
        }

        /// <summary>
        /// Every string that goes into the markup from outside this class, apart from infoHtml and
        /// body, passes through here.
        /// </summary>
        private static string encode(string value)
        {
            // Null becomes the empty string, so callers can pass a null token, user name, title or
            // error without a check. WebUtility.HtmlEncode escapes angle brackets, ampersands and
            // quotes, so for example a"b becomes a&quot;b and stays inside its double-quoted
            // attribute.
            return WebUtility.HtmlEncode(value ?? "");
        }
    }
}
