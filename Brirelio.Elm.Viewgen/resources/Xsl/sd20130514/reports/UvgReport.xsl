<?xml version="1.0" encoding="utf-8"?>
<!-- UVG report: per UVG institution, every person's UVG code and insured income, with the total. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format">
  <xsl:include href="page-attributes.xsl"/>
  <xsl:include href="text-attributes.xsl"/>
  <xsl:include href="Common.xsl"/>

  <xsl:variable name="messages" select="document('UvgReport-messages.xml')/*"/>

  <xsl:template name="content">
    <xsl:call-template name="header"/>
    <xsl:call-template name="institution-report">
      <xsl:with-param name="kind" select="'UVG-LAA'"/>
      <xsl:with-param name="code" select="'UVG-LAA-Code'"/>
      <xsl:with-param name="fig1" select="'UVG-LAA-Income'"/>
    </xsl:call-template>
  </xsl:template>
</xsl:stylesheet>
