using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ScageCustomControls
{
    /// <summary>
    /// TextBlock built from LatexText markup, where "_" makes a subscript and "^" a superscript, of
    /// one character or of a {...} group. For example, "H_2O" gives H, subscript 2, O, and "x^{10}"
    /// gives x, superscript 10.
    /// </summary>
    public class FormattedTextBlock : TextBlock
    {
        private static void OnLatexTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FormattedTextBlock tb = (FormattedTextBlock)d;
            string value = (string)e.NewValue;
            // Old runs are removed first, so null or empty text leaves the block blank.
            tb.Inlines.Clear();
            AddRunFromLatex(tb, value);
        }

        private static void AddRunFromLatex(FormattedTextBlock textBlock, string latex)
        {
            if (string.IsNullOrEmpty(latex))
                return;

            var measuredFormattingChar = "_^{}"; // Caracteres formatados específicos
            var textToFormat = string.Empty; // variável para arquivar o texto que deverá ser formatado
            var currentSuperOrSubScript = BaselineAlignment.Baseline; // variável para arquivar o tipo de script atual
            var isbracePresent = false;  // variável para marcar se estamos em um subscript/superscript com chaves {}
            var defaultFontSize = textBlock.FontSize;
            // Sizes are taken once per parse, so a later FontSize change does not rescale existing
            // runs. At FontSize 12, scripts are 9.6.
            var superScriptFontSize = defaultFontSize * 0.8;

            for (var index = 0; index < latex.Length; index++)
            {
                char character = latex[index];

                // Outside a group each character falls back to baseline, so a script without
                // braces covers one character only.
                if (isbracePresent == false)
                    currentSuperOrSubScript = BaselineAlignment.Baseline;

                // A brace that neither opens nor closes a group is kept as literal text, but it
                // still ends the pending text as its own run.
                if (measuredFormattingChar.Contains(character.ToString()))
                {
                    if (!string.IsNullOrEmpty(textToFormat)) // caso haja algum text que deva ser adicionado valor à TextBlock, adicionar com o estilo atual
                    {
                        textBlock.Inlines.Add(new Run(textToFormat)
                        {
                            BaselineAlignment = currentSuperOrSubScript,
                            FontSize = currentSuperOrSubScript == BaselineAlignment.Baseline ? defaultFontSize : superScriptFontSize,
                        });

                        textToFormat = string.Empty;
                    }

                    if (character == '_' || character == '^') // caso seja um caracter de subscript/superscript
                    {
                        currentSuperOrSubScript = character == '_' ? BaselineAlignment.Subscript : BaselineAlignment.Superscript; //define o tipo de script a ser utilizado.

                        index++; // indica que deve se considerar o próximo caracter

                        // A trailing '_' or '^' has nothing to apply to and is dropped.
                        if (index == latex.Length)
                            continue;

                        character = latex[index];

                        // The group stays in script style until '}'. An unclosed group runs to the
                        // end of the text.
                        if (character == '{') // caso haja scripts multi-caractéres, isso significa que há o símbolo '{' em latex
                            isbracePresent = true;
                        else   // caso seja script de um caractére apenas, este será formatado e apenas o caractere atual será descontado da string
                        {
                            textBlock.Inlines.Add(new Run($"{character}")
                            {
                                BaselineAlignment = currentSuperOrSubScript,
                                FontSize = currentSuperOrSubScript == BaselineAlignment.Baseline ? defaultFontSize : superScriptFontSize,
                            });
                        }

                        continue;
                    }
                    else if (isbracePresent && character == '}')
                    {
                        isbracePresent = false;
                        continue;
                    }
                }

                textToFormat += character;
            }

            textBlock.Inlines.Add(new Run(textToFormat)
            {
                BaselineAlignment = currentSuperOrSubScript,
                FontSize = currentSuperOrSubScript == BaselineAlignment.Baseline ? defaultFontSize : superScriptFontSize,
            });
        }
        public static readonly DependencyProperty LatexTextProperty =
                                          DependencyProperty.Register("LatexText", typeof(string), typeof(FormattedTextBlock), new PropertyMetadata(OnLatexTextChanged));

        public string LatexText
        {
            get => (string)GetValue(LatexTextProperty);
            set => SetValue(LatexTextProperty, value);
        }
    }
}
