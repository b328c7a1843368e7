<?xml version="1.0" encoding="utf-8"?>
<!-- GXtest HTML report: turns an execution's results (ExecutionResult) into one HTML page -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes" omit-xml-declaration="yes" />
  <xsl:param name="folderName" />
  <xsl:param name="totalExecTime" />

  <xsl:template match="/ExecutionResult">
    <html>
      <head>
        <meta charset="utf-8" />
        <title>GXtest - <xsl:value-of select="Name" /></title>
        <link rel="stylesheet" href="{$folderName}/assets/report.css" />
      </head>
      <body>
        <h1><xsl:value-of select="Name" /></h1>
        <p>Start: <xsl:value-of select="Start" />. End: <xsl:value-of select="End" />. Total time: <xsl:value-of select="$totalExecTime" /></p>
        <xsl:for-each select="SuiteResults/SuiteResult">
          <h2 class="{Result}">Suite <xsl:value-of select="Name" />: <xsl:value-of select="Result" /></h2>
          <xsl:if test="ErrorMsg != ''"><p class="error"><xsl:value-of select="ErrorMsg" /></p></xsl:if>
          <xsl:apply-templates select="Tests/TestResult" />
        </xsl:for-each>
        <xsl:if test="TestResults/TestResult">
          <h2>Tests</h2>
          <xsl:apply-templates select="TestResults/TestResult" />
        </xsl:if>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="TestResult">
    <h3 class="{Result}">Test <xsl:value-of select="Name" />: <xsl:value-of select="Result" /> (<xsl:value-of select="ElapsedTime" /> ms)</h3>
    <xsl:if test="ErrorMsg != ''"><p class="error"><xsl:value-of select="ErrorMsg" /></p></xsl:if>
    <table>
      <tr><th>Step</th><th>Result</th><th>Expected</th><th>Obtained</th><th>Information</th><th>Evidence</th></tr>
      <xsl:for-each select="Items/Item">
        <tr class="{Result}">
          <td><xsl:value-of select="NameAndParams" /></td>
          <td><xsl:value-of select="Result" /></td>
          <td><xsl:value-of select="Expected" /></td>
          <td><xsl:value-of select="Obtained" /></td>
          <td><xsl:value-of select="ErrorMsg" /><xsl:value-of select="Detail" /></td>
          <td><xsl:if test="Screenshot != ''"><a href="{Screenshot}">screenshot</a></xsl:if></td>
        </tr>
      </xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>
